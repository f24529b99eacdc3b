/*
 * Shows a message box after each purchase attempt. Start subscribes to IAPManager's purchase and
 * fail events, so IAPManager.Instance must exist by then. Success builds a localized text and a
 * title, and failure shows the manager's error text under a fixed title. Success also sets
 * Account.Instance.CanShowAd to false, even when no MenuManager exists.
 */
using UnityEngine;
using WelbeVel.IAP.Products;
using WelbeVel.UI;
using WelbeVel.IAP;
using I2.Loc;

namespace WelbeVel.IAP.UI
{
    public class IAPMessage : MonoBehaviour
    {
		// Use this for initialization
		protected void Start()
        {
            IAPManager.Instance.OnPurchase.AddListener(ProductPurchase);
            IAPManager.Instance.OnFail.AddListener(FailPurchaseProduct);
        }

		protected void ProductPurchase(IAPProduct product)
        {
			DefaultProduct defaultProduct = product as DefaultProduct;

            // Only a DefaultProduct supplies its own Titel; other product types get the generic
            // title.
            string title = "IAP Product";
            if(defaultProduct != null)
                title = defaultProduct.Titel;
            
			if (MenuManager.Instance != null)
            {
                string msg = ScriptLocalization.Get("Messages/Purchase Success Text");
                // Falls back to English text when the localization key returns nothing.
                if(string.IsNullOrEmpty(msg))
                    msg = "Successfully purchased product ";

                // The localized title is used only when Titel is an empty string.
                string ttl = (title == string.Empty) ? ScriptLocalization.Get("Messages/Purchase Title") : title;
                MenuManager.Instance.MessageBox(msg, ttl, MessageType.Okay, null, null);
            }
			Account.Instance.CanShowAd = false;
		}

		protected void FailPurchaseProduct(string errorMessage, IAPProduct product)
        {
			if (MenuManager.Instance != null)
                MenuManager.Instance.MessageBox(errorMessage, "IAP Error", MessageType.Okay, null, null);
		}
	}
}
