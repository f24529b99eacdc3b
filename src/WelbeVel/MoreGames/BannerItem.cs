/*
 * Opens the banner's GameURL through Application.OpenURL when clicked.
 */
using UnityEngine;

namespace WelbeVel.MoreGames
{
    public partial class BannerItem : MonoBehaviour
    {
        public string GameURL;

        public void OnClicked()
        {
            Application.OpenURL(GameURL);
        }
    }
}
