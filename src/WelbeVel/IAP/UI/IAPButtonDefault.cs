/*
 * Fills a buy button from a DefaultProduct. SetProduct(id) looks the product up in IAPManager. The
 * other overload turns off the previous product's state, stores the new product and updates
 * ProductId. SetButtonInfo then sets the title and sprite at once and asks for store metadata,
 * whose callback fills in the price and description.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using WelbeVel.IAP.Products;

namespace WelbeVel.IAP.UI
{
    /// <summary>
    /// IAPButton that shows its product's title, picture, store price and description.
    /// </summary>
    public class IAPButtonDefault : IAPButton
    {
        public Text TitelText;
        public Text PriceText;
        public Text DescriptionText;
        public Image Image;

        public override void SetProduct(string id)
        {
            SetProduct(Singleton<IAPManager>.Instance.GetProduct(id));
        }

        public override void SetProduct(IAPProduct product)
        {
            // Turning off the old product first drops its purchase listener. A null product then
            // leaves the button in that off state.
            if (IAPProduct != null)
                SetButtonState(false);

            IAPProduct = product;
            if (product == null)
                return;

            ProductId = product.ID;
            SetButtonInfo();
            SetButtonState(!product.IsPurchased);
        }

        protected virtual void SetButtonInfo()
        {
            // Products that are not a DefaultProduct leave every text and the image as they were.
            var product = IAPProduct as DefaultProduct;
            if (product == null)
                return;

            if (TitelText != null)
                TitelText.text = product.Titel;
            if (Image != null && product.Sprite != null)
                Image.sprite = product.Sprite;
            product.GetProductMetadata(SetProductInfo);
        }

        protected virtual void SetProductInfo(ProductMetadata metaData)
        {
            if (PriceText != null)
                PriceText.text = metaData.localizedPriceString;
            if (DescriptionText != null)
                DescriptionText.text = metaData.localizedDescription;
        }
    }
}
