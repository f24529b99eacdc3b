/*
 * Hides its required Button as soon as the component wakes and wires the button's click to a
 * handler that only writes a log line.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel;
using WelbeVel.MoreGames;

namespace WelbeVel.MoreGames {
    [RequireComponent(typeof(Button))]
    public partial class MoreGamesUIButton : MonoBehaviour {

        protected Button UIButton;

        protected virtual void Awake() {
            UIButton = GetComponent<Button>();
            UIButton.gameObject.SetActive(false);
            UIButton.onClick.AddListener(OnClick);
        }

        public void OnClick() {
            Debug.Log("MoreGamesUIButton");
        }
    }
}
