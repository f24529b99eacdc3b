/*
 * Keeps a stack of open menus taken from the inspector array Menus, which are looked up by Id;
 * _history holds the stack with the top menu at index 0. Opening a menu shows it, can disable the
 * menu beneath it, sets Time.timeScale to the menu's own value and pushes it onto the stack.
 * Closing a menu removes it and reopens the one now on top, or restores the time scale saved when
 * the stack was empty. Every show or hide goes through SetMenuState, which holds back one change
 * while another menu's effect is still playing. Message windows are indexed by MessageType in
 * Awake, OpenMenuInScene postpones menus until a named scene loads, and some UI objects are hidden
 * or relabelled by name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WelbeVel.Analytics;
using WelbeVel.UI;

namespace WelbeVel.UI
{
    public partial class MenuManager : MonoBehaviour
    {
        /// <summary>
        /// Indexes into this array are what OpenMenu(int), CloseMenu(int) and the message-window
        /// table use.
        /// </summary>
        public MenuInfo[] Menus;
        public string StartupMenu;
        /// <summary>
        /// Opened whenever focus changes after Start, unless the startup menu is on top and
        /// IgnoreStartupMenu is false.
        /// </summary>
        public string OutOfFocusMenu;
        public bool IgnoreStartupMenu;
        public event Action<MenuInfo> OnMenuChanged;
        private static MenuManager _instance;
        /// <summary>
        /// Static, so queued requests survive the scene change; OpenMenuInScene adds to it and
        /// sceneLoaded empties it.
        /// </summary>
        protected static List<MenuSceneLoadInfo> _menuSceneLoadInfo;
        protected Dictionary<MessageType, MessageWindowsInfo> messagesWindows = new Dictionary<MessageType, MessageWindowsInfo>();
        /// <summary>
        /// Menu stack with the top (current) menu at index 0; AddMenusToHistory keeps each menu in
        /// it at most once.
        /// </summary>
        protected List<MenuInfo> _history = new List<MenuInfo>();
        protected bool _started;
        /// <summary>
        /// Time scale to restore once no menu is open; it is captured when a menu opens on an empty
        /// stack.
        /// </summary>
        protected float _resetTimeScale = 1;
        /// <summary>
        /// The menu whose transition effect is being tracked; _pendingMenu and _pendingMenuState
        /// hold a single queued change, and a later request overwrites an earlier one.
        /// </summary>
        protected MenuInfo _currentEffectMenu;
        protected MenuInfo _pendingMenu;
        protected MenuState _pendingMenuState;

        public static MenuManager Instance
        {
            get
            {
                // Falls back to searching the scene when Awake has not stored an instance yet.
                if (_instance == null)
                    _instance = FindObjectOfType<MenuManager>();

                return _instance;
            }
        }

        public MenuInfo currentMenu
        {
            get
            {
                if (_history == null)
                    return null;

                return (_history.Count > 0) ? _history[0] : null;
            }
        }

        public string CurrentMenuName
        {
            get
            {
                // Returns an empty string rather than null when no menu is open.
                return (_history.Count > 0) ? _history[0].Name : string.Empty;
            }
        }

        public int HistoryCount
        {
            get{ return _history.Count; }
        }

        static MenuManager()
        {
            _menuSceneLoadInfo = new List<MenuSceneLoadInfo>();
        }

        protected class MenuSceneLoadInfo
        {
            public string MenuId;
            public string SceneName;
            public MenuSettings MenuSettings;
        }

        protected class MessageWindowsInfo
        {
            public int index;
            public MessageMenu messageMenu;
        }

        protected virtual void Awake()
        {
            if (_instance == null)
                _instance = this;

            //Find all messageWindows to add to the dictionary.
            for (int i = 0; i < Menus.Length; i++)
            {
                MenuInfo menu = Menus[i];

                MessageMenu messageMenu = menu.MenuRect.GetComponent<MessageMenu>();
                // Only the first menu per MessageType is registered; MessageBox never reaches
                // later menus of the same type.
                if (messageMenu != null && !messagesWindows.ContainsKey(messageMenu.MessageType))
                {
                    MessageWindowsInfo info = new MessageWindowsInfo();
                    info.index = i;
                    info.messageMenu = messageMenu;
                    messagesWindows.Add(messageMenu.MessageType, info);
                }

                // Every menu starts hidden; Start then opens StartupMenu.
                if (menu.MenuRect != null)
                    menu.MenuRect.gameObject.SetActive(false);
            }

            // Removed again in OnDestroy.
            SceneManager.sceneLoaded += sceneLoaded;
        }

        protected virtual void Start()
        {
            _started = true;
            // The scene's own time scale becomes the value restored when every menu closes.
            _resetTimeScale = Time.timeScale;
            OpenMenu(StartupMenu, false, true);
            TranslateTexts();
        }

        private void Update()
        {
            ModifierUI();
        }

        /// <summary>
        /// Each frame, if a MenuCanvas object exists, it walks that canvas's active descendant
        /// RectTransforms, hides two objects matched by name and swaps a "Text" label reading
        /// "FULL" for a fixed string. GetComponentsInChildren skips inactive objects by default,
        /// and running every frame also catches labels that appear later.
        /// </summary>
        private void ModifierUI()
        {
            if(GameObject.Find("MenuCanvas") == null)
            {
                return;
            }
                RectTransform[] downRect = GameObject.Find("MenuCanvas").transform.GetComponentsInChildren<RectTransform>();
                for (int i = 0; i < downRect.Length; i++)
                {
                    if (downRect[i].gameObject.name == "Sign-IN")
                    {
                        downRect[i].gameObject.SetActive(false);
                    }
                    else if (downRect[i].gameObject.name == "TigerAD")
                    {
                        downRect[i].gameObject.SetActive(false);
                    }
                    if (downRect[i].gameObject.name == "Text" && downRect[i].transform.GetComponent<Text>().text == "FULL")
                    {
                        downRect[i].transform.GetComponent<Text>().text = "满级";
                    }
                }

        }

        /// <summary>
        /// Runs once from Start over the active descendants of this manager: it swaps the "Gold
        /// Mine" and "OR" labels for fixed strings and hides the listed buttons by name. Because
        /// only active objects are visited, menus that Awake deactivated under this object are
        /// skipped, while the startup menu opened just before is included.
        /// </summary>
        private void TranslateTexts()
        {
            RectTransform[] downRect = this.gameObject.GetComponentsInChildren<RectTransform>();
            for (int i = 0; i < downRect.Length; i++)
            {
                if (downRect[i].gameObject.name == "Text" && downRect[i].transform.GetComponent<Text>().text == "Gold Mine")
                {
                    downRect[i].transform.GetComponent<Text>().text = "金矿";
                }
                else if (downRect[i].gameObject.name == "Text" && downRect[i].transform.GetComponent<Text>().text == "OR")
                {
                    downRect[i].transform.GetComponent<Text>().text = "或";
                }
                else if (downRect[i].gameObject.name == "FULLY UPGRADED")
                {
                    downRect[i].gameObject.SetActive(false);
                }
                else if(downRect[i].gameObject.name == "FlagshopBTN")
                {
                    downRect[i].gameObject.SetActive(false);
                }
                else if (downRect[i].gameObject.name == "iap_btn")
                {
                    downRect[i].gameObject.SetActive(false);
                }
                else if (downRect[i].gameObject.name == "HouseAd")
                {
                    downRect[i].gameObject.SetActive(false);
                }
            }
        }

        protected virtual void sceneLoaded(Scene scene, LoadSceneMode loadSceneMode)
        {
            // FindAll returns a separate list, so removing entries from _menuSceneLoadInfo inside
            // the loop is allowed; every request queued for this scene opens in queue order and is
            // then dropped.
            List<MenuSceneLoadInfo> menus = _menuSceneLoadInfo.FindAll(x => x.SceneName == scene.name);
            foreach (MenuSceneLoadInfo menu in menus)
            {
                OpenMenu(menu.MenuId, menu.MenuSettings);
                _menuSceneLoadInfo.Remove(menu);
            }
        }

        protected virtual void OnApplicationFocus(bool focusStatus)
        {
            // Ignores focus events that arrive before Start has run.
            if (!_started)
                return;

            if (currentMenu != null && !IgnoreStartupMenu && StartupMenu != string.Empty && currentMenu.Id == StartupMenu)
                return;

            // focusStatus is not checked, so both gaining and losing focus open this menu, saved
            // in history with its parent disabled.
            OpenMenu(OutOfFocusMenu, true, true);
        }

        /// <summary>
        /// Get the menu reference based on its id.
        /// </summary>
        /// <returns>The menu reference.</returns>
        /// <param name="id">Identifier.</param>
        public virtual MenuInfo GetMenuInfo(string id)
        {
            if (Menus == null)
                return null;

            // Returns null when no Id matches.
            return Array.Find(Menus, m => m.Id == id);
        }

        public virtual void CloseAllMenus(bool closeStartUpMenu = false)
        {
            // The time scale is restored even when Menus is null.
            Time.timeScale = _resetTimeScale;

            if (Menus == null)
                return;

            foreach (MenuInfo menuInfo in Menus)
            {
                // The startup menu stays open unless closeStartUpMenu is true, but history is
                // still cleared, so it stops being the current menu.
                if (!closeStartUpMenu && menuInfo.Id == StartupMenu)
                {
                    continue;
                }
                if (menuInfo.MenuRect != null)
                    SetMenuState(menuInfo, MenuState.Close);
            }

            _history.Clear();
            MenuChanged(null);
        }

        public static void OpenMenuInScene(string id, string sceneName, MenuSettings menuSettings = null)
        {
            // Opens at once when already in the target scene; otherwise it queues the request,
            // with null settings replaced by defaults so sceneLoaded can always read them.
            if (SceneManager.GetActiveScene().name == sceneName)
                Instance.OpenMenu(id, menuSettings);
            else
            {
                MenuSceneLoadInfo info = new MenuSceneLoadInfo();
                info.MenuId = id;
                info.SceneName = sceneName;
                info.MenuSettings = menuSettings ?? new MenuSettings();
                _menuSceneLoadInfo.Add(info);
                Debug.Log("点击1");
            }
        }

        public static void ClearAllOpenMenuInScenes()
        {
            _menuSceneLoadInfo.Clear();
        }

        public static void ClearOpenMenuInScenes(string id, string sceneName)
        {
            _menuSceneLoadInfo.RemoveAll(a => a.MenuId == id && a.SceneName == sceneName);
        }

        public static void ClearOpenMenuInScenes(string sceneName)
        {
            _menuSceneLoadInfo.RemoveAll(a => a.SceneName == sceneName);
        }

        public virtual MenuInfo OpenMenu(string id, MenuSettings menuSettings)
        {
            // Null settings fall back to the MenuSettings defaults for closeParent and
            // saveInHistory.
            if(menuSettings == null )
                menuSettings = new MenuSettings();
            return OpenMenu(id, menuSettings.closeParent, menuSettings.saveInHistory);
        }

        public virtual MenuInfo OpenMenu(string id, bool closeParent = false, bool saveInHistory = true)
        {
            // An empty id opens nothing; an unknown id gives index -1, which the int overload
            // rejects by returning null.
            if (id == string.Empty)
                return null;

            int index = Array.FindIndex(Menus, m => m.Id == id);

            return OpenMenu(index, closeParent, saveInHistory);
        }

        public virtual MenuInfo OpenMenu(int index, bool closeParent = false, bool saveInHistory = true)
        {
            if (index < 0 || index >= Menus.Length)
                return null;

            // Opening the menu that is already on top changes nothing: no state change, time scale
            // change, history change or event.
            if (currentMenu == Menus[index])
                return currentMenu;

            //Checks if the game has already paused itself.
            if (_history.Count == 0)
                _resetTimeScale = Time.timeScale;

            // The parent is only disabled and stays in history, so closing this menu reopens it.
            if (closeParent && _history.Count != 0)
                SetMenuState(_history[0], MenuState.Disable);

            MenuInfo menu = Menus[index];
            SetMenuState(menu, MenuState.Open);

            // Each menu that opens sets the global time scale to its own TimeScale.
            Time.timeScale = menu.TimeScale;

            // With saveInHistory false the menu is shown and MenuChanged still fires, but
            // currentMenu does not change.
            if(saveInHistory)
                AddMenusToHistory(menu);

            MenuChanged(menu);

            return menu;
        }

        public virtual void CloseMenu(string id)
        {
            if (id == string.Empty)
                return;

            CloseMenu(Array.FindIndex(Menus, m => m.Id == id));
        }

        public virtual void CloseMenu(int index)
        {
            if (index < 0 || index >= Menus.Length)
                return;

            MenuInfo menu = Menus[index];
            // Works for any menu in the stack, not only the top; whichever menu is then at index 0
            // is reopened and sets the time scale.
            SetMenuState(menu, MenuState.Close);
            RemoveMenuFromHistory(menu);

            //Opens the menu beneath this one.
            if (_history.Count > 0)
            {
                MenuInfo upperMenu = _history[0];

                Time.timeScale = upperMenu.TimeScale;
                SetMenuState(upperMenu, MenuState.Open);
                MenuChanged(upperMenu);
            }
            else
            {
                // An empty stack restores the time scale saved when the first menu opened.
                Time.timeScale = _resetTimeScale;
                MenuChanged(null);
            }
        }

        public virtual void CloseCurrentMenu(bool closeStartUpMenu = false)
        {
            if (_history.Count == 0)
                return;

            MenuInfo menu = _history[0];

            //Do not close start up menu.
            if (!closeStartUpMenu && _history.Count == 1 && menu != null && menu.Id == StartupMenu)
                return;

            // Only a startup menu that is the sole entry is protected; otherwise the top menu
            // closes and the one beneath it reopens.
            SetMenuState(menu, MenuState.Close);
            RemoveMenuFromHistory(menu);

            if (_history.Count > 0)
            {
                MenuInfo upperMenu = _history[0];
                Time.timeScale = upperMenu.TimeScale;

                SetMenuState(upperMenu, MenuState.Open);

                // MenuChanged is raised here only when a StartupMenu name is set.
                if (_history.Count != 0 && string.Empty != StartupMenu)
                    MenuChanged(upperMenu);
            }

            // An empty stack brings the startup menu back, unless closeStartUpMenu asked for
            // everything to close, in which case the saved time scale is restored and listeners
            // receive null.
            if (_history.Count == 0)
                if (!closeStartUpMenu)
                    OpenMenu(StartupMenu, false, true);
                else
                {
                    Time.timeScale = _resetTimeScale;
                    MenuChanged(null);
                }
        }

        public MessageMenu MessageBox(string message, MessageType messageType = MessageType.Default, Action onConformClick = null, Action onCancelClick = null)
        {
            return MessageBox(message, string.Empty, messageType, onConformClick, onCancelClick);
        }

        public virtual MessageMenu MessageBox(string message, string titel = "", MessageType messageType = MessageType.Default, Action onConformClick = null, Action onCancelClick = null)
        {
            // Returns null when Awake registered no window for this MessageType.
            if (!messagesWindows.ContainsKey(messageType))
                return null;

            MessageWindowsInfo info = messagesWindows[messageType];

            // The window gets its own index into Menus, its text and its callbacks before it is
            // opened with history saved.
            info.messageMenu.MenuIndex = info.index;
            info.messageMenu.Message = message;
            info.messageMenu.Titel = titel;

            info.messageMenu.Initialize(onConformClick, onCancelClick);
            OpenMenu(info.index);

            return info.messageMenu;
        }

        /// <summary>
        /// Moves menu to the top of the stack. Index 0 means it is already on top and nothing
        /// changes; a lower entry is removed first so each menu appears once; -1 inserts it fresh.
        /// For example, history [B, A] with menu A becomes [A, B].
        /// </summary>
        protected void AddMenusToHistory(MenuInfo menu)
        {
            //Checks if the item is already in history.
            int index = _history.IndexOf(menu);
            //Remove the menu from the lower level in the history.
            if(index != 0 && index != -1)
                _history.RemoveAt(index);

            //Add the menu as the first element. First is the same as last.
            if (index != 0)
                _history.Insert(0, menu);
        }

        protected void RemoveMenuFromHistory(MenuInfo menu)
        {
            if (_history.Count == 0)
                return;

            // Removes the first match; a menu that is not in history is ignored.
            _history.Remove(menu);
        }

        /// <summary>
        /// A change to the tracked effect menu applies at once. While another menu's effect is
        /// playing, the change is stored as the single pending change instead; otherwise this menu
        /// becomes the tracked one and its OnEffectFinish is hooked.
        /// </summary>
        protected virtual void SetMenuState(MenuInfo menu, MenuState menuState)
        {
            if (menu == null)
                return;

            if (_currentEffectMenu == menu)
                menu.SetMenuState(menuState);
            else if (IsMenuPlayingEffect())
            {
                _pendingMenu = menu;
                _pendingMenuState = menuState;
            }
            else
            {
                _currentEffectMenu = menu;
                menu.SetMenuState(menuState);
                menu.OnEffectFinish += MenuEffectFinish;
            }
        }


        protected bool IsMenuPlayingEffect()
        {
            if (_currentEffectMenu != null && _currentEffectMenu.IsPlayingEffect)
                return true;

            return false;
        }

        protected virtual void MenuEffectFinish(MenuInfo menu)
        {
            // Returns and stays subscribed when nothing is pending or when the pending menu is the
            // one that finished; otherwise it applies the pending state and unhooks from the
            // finished menu.
            if (_pendingMenu == null || menu == _pendingMenu)
                return;

            _pendingMenu.SetMenuState(_pendingMenuState);

            menu.OnEffectFinish -= MenuEffectFinish;
            _pendingMenu = null;
            _currentEffectMenu = _pendingMenu;
        }

        protected virtual void MenuChanged(MenuInfo menu)
        {
            // Listeners receive null when no menu remains; analytics records only non-null menus,
            // by Name.
            if (OnMenuChanged != null)
                OnMenuChanged(menu);

            if(menu != null)
                AnalyticsManager.CreateScreen("Menu name:" + menu.Name);
        }

        protected virtual void OnDestroy()
        {
            // Restores the saved time scale so a menu's pause does not outlast this manager.
            Time.timeScale = _resetTimeScale;
            SceneManager.sceneLoaded -= sceneLoaded;
        }

    }
}
