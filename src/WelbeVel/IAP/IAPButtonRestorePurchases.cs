/*
 * Lets a UI button restore earlier purchases. Start finds or takes the button and subscribes the
 * click handler, and each click forwards to the IAPManager singleton's RestorePurchases.
 */
using UnityEngine;
using WelbeVel.UI;
using UnityEngine.Events;

namespace WelbeVel.IAP
{
    /// <summary>
    /// Force to restore purchases on iOS devices only.
    /// </summary>
     public partial class IAPButtonRestorePurchases : MonoBehaviour
    {
        public UIButton Button;
        public bool DisableIfNotIOS = true;

        protected virtual void Start()
        {
            // Falls back to a UIButton on the same GameObject; if none is found, no click listener
            // is added.
            if (Button == null)
                Button = GetComponent<UIButton>();

            if (Button != null) 
                Button.onClick.AddListener(OnPointerClick);

            // only for iOS
            if (DisableIfNotIOS) 
                gameObject.SetActive(false);
        }

        public void OnPointerClick()
        {
            Singleton<IAPManager>.Instance.RestorePurchases();
        }

    }

}
