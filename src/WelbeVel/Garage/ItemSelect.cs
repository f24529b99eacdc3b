/*
 * Generic base for a carousel of MonoBehaviour items. A subclass supplies the items in
 * SpawnShopItems, which Start calls before showing the current index. ShowItem keeps only the
 * selected item active and raises OnItemChanged, and the next and previous buttons either wrap or
 * stop at the ends. Each instance registers under its ID in a static table, so other code can find
 * it with GetInstance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace WelbeVel.Garage
{
    /// <summary>
    /// Allows Generic select for data Items
    /// </summary>
    /// <typeparam name="T">Component type of the selectable items</typeparam>
    public partial class ItemSelect<T> : MonoBehaviour where T : MonoBehaviour
    {
        /// <summary>
        /// Static per closed generic type, so each T has its own table.
        /// </summary>
        private static Dictionary<string, ItemSelect<T>> _instances;

        public string ID;
        public Button NextButton;
        public Button PreviousButton;
        public CameraTouchPanel CameraTouchPanel;
        public bool CanRotateItem;
        public bool clampItemSelect;

        public event Action OnItemChanged;

        protected int _currentItemIndex;

        static ItemSelect()
        {
            _instances = new Dictionary<string, ItemSelect<T>>();
        }

        public virtual T CurrentItem
        {
            get
            {
                if (Items == null || Items.Count == 0)
                    return default(T);
                return Items[CurrentItemIndex];
            }
        }

        public List<T> Items { get; protected set; }

        public virtual int CurrentItemIndex
        {
            get
            {
                return _currentItemIndex;
            }
            set
            {
                // Clamps into range: with 5 items, 7 becomes 4 and -2 becomes 0. Items must
                // already exist, so this setter needs Start to have run.
                _currentItemIndex = Mathf.Clamp(value, 0, Items.Count - 1);
                ShowItem(_currentItemIndex);
            }
        }

        protected virtual void Awake()
        {
            // The first instance registered under an ID is kept, and later ones with the same ID
            // are not added.
            if (_instances != null) if (!_instances.ContainsKey(ID)) _instances.Add(ID, this);
        }

        protected virtual void Start()
        {
            Items = SpawnShopItems();
            ShowItem(CurrentItemIndex);
        }

        protected virtual void OnDestroy()
        {
            if (_instances != null) _instances.Remove(ID);
        }

        protected virtual void OnEnable()
        {
            if (NextButton != null)
                NextButton.onClick.AddListener(ShowNextItem);
            if (PreviousButton != null)
                PreviousButton.onClick.AddListener(ShowPreviousItem);
        }

        protected virtual void OnDisable()
        {
            if (NextButton != null)
                NextButton.onClick.RemoveListener(ShowNextItem);
            if (PreviousButton != null)
                PreviousButton.onClick.RemoveListener(ShowPreviousItem);
        }

        protected virtual void Update()
        {
            UpdateRotateItem();
        }

        protected virtual void UpdateRotateItem()
        {
            // Unity's null check also treats a destroyed item as null.
            if (CameraTouchPanel != null && CurrentItem != null && CanRotateItem)
            {
                CurrentItem.transform.localRotation = CameraTouchPanel.GetRotation();
            }
        }

        /// <summary>
        /// The base class returns an empty carousel.
        /// </summary>
        protected virtual List<T> SpawnShopItems()
        {
            return new List<T>();
        }

        protected virtual bool ItemOwned(int index)
        {
            return true;
        }

        protected virtual void ShowItem(int index)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                Items[i].gameObject.SetActive(index == i);
            }
            if (OnItemChanged != null)
                OnItemChanged();
        }

        public void ShowNextItem()
        {
            if (clampItemSelect)
            {
                // In clamped mode navigation stops at the last item instead of wrapping.
                if (CurrentItemIndex + 1 >= Items.Count)
                {
                    return;
                }
                CurrentItemIndex++;
                return;
            }
            // Wraps around: with 5 items, next from 4 gives Mathf.Repeat(5, 5) = 0, and previous
            // from 0 gives Repeat(-1, 5) = 4.
            CurrentItemIndex = (int)Mathf.Repeat(CurrentItemIndex + 1, Items.Count);
        }

        public void ShowPreviousItem()
        {
            if (clampItemSelect)
            {
                if (CurrentItemIndex - 1 < 0)
                {
                    return;
                }
                CurrentItemIndex--;
                return;
            }
            CurrentItemIndex = (int)Mathf.Repeat(CurrentItemIndex - 1, Items.Count);
        }

        public static ItemSelect<T> GetInstance(string id)
        {
            if (_instances != null)
                if (_instances.ContainsKey(id))
                    return _instances[id];
            // Returns null for an unknown ID.
            return null;
        }
    }
}
