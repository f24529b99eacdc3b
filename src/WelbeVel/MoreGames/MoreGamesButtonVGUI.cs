/*
 * Hides its own object on wake and makes a click on its button only log a message. All button
 * listeners are cleared on destroy.
 */
using UnityEngine;
using WelbeVel;
using WelbeVel.UI;

namespace WelbeVel.MoreGames
{
    /// <summary>
    /// 更多好玩按钮VGUI
    /// </summary>
    public partial class MoreGamesButtonVGUI : MonoBehaviour
    {
        protected UIButton UIButton;

        protected virtual void Awake()
        {
            // Requires a UIButton on this same object, so deactivating it hides this component's
            // object.
            UIButton = GetComponent<UIButton>();
            UIButton.gameObject.SetActive(false);
            UIButton.onClick.AddListener(OnClick);
        }
        protected virtual void OnDestroy()
        {
            // Removes every listener, including any added by other scripts.
            UIButton.onClick.RemoveAllListeners();
        }

        public void OnClick()
        {
            Debug.Log("MoreGamesButtonVGUI");
        }
    }
}
