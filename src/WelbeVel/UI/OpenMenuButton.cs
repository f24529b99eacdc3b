/*
 * Opens the menu its MenuName names when its button is tapped.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeVel.UI
{
    [RequireComponent(typeof(Button))]
    public class OpenMenuButton : MonoBehaviour
    {
        [MenuName]
        public string MenuName;

        protected virtual void Awake()
        {
            GetComponent<Button>().onClick.AddListener(() => MenuManager.Instance.OpenMenu(MenuName));
        }
    }
}
