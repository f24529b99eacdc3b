/*
 * Ini starts Unity Purchasing with every product from the IAPInfo asset, then the store's
 * callbacks drive the rest. OnInitialized keeps the controller and hands store metadata to each
 * DefaultProduct. ProcessPurchase marks the product as bought and raises OnPurchase, and failures
 * raise OnFail or OnInitializeFail. PurchaseProduct needs the controller, so a purchase tried
 * before initialization fails at once. Separately, Update advances every special offer each frame.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using WelbeVel.IAP.Products;
using WelbeVel.IAP.SpecialOffers;

namespace WelbeVel.IAP
{
    /// <summary>
    /// Sells the products of the IAPInfo asset through Unity Purchasing and keeps the special offers running.
    /// </summary>
    public class IAPManager : Singleton<IAPManager>, IStoreListener
    {
        public UnityEvent<IAPProduct> OnPurchase;
        public UnityEvent<string, IAPProduct> OnFail;
        public UnityEvent<string> OnInitializeFail;

        protected IAPInfo iapInfo;
        protected IStoreController storeController;

        protected override void Ini()
        {
            iapInfo = IAPInfo.LoadIAPInfo();
            // Without the asset the store is never initialized, so storeController stays null and
            // every purchase reports that the store is unavailable.
            if (iapInfo == null)
            {
                Debug.LogWarning("IAPManager: no IAPInfo asset at Resources/WelbeVel/IAP");
                return;
            }

            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            // Each product's ID and type go into the configuration; the store knows only these
            // products.
            foreach (var product in iapInfo.IAPProducts)
                builder.AddProduct(product.ID, product.productType);
            UnityPurchasing.Initialize(this, builder);
        }

        protected virtual void Update()
        {
            foreach (var offer in GetSpecialOffers())
                if (offer != null)
                    offer.Update();
        }

        public IAPProduct GetProduct(string id)
        {
            return iapInfo != null ? iapInfo.GetIAPProduct(id) : null;
        }

        public SpecialOfferBase[] GetSpecialOffers()
        {
            // An empty array keeps Update's loop running when there is no asset or no offer list.
            return iapInfo != null && iapInfo.SpecialOffers != null ? iapInfo.SpecialOffers : new SpecialOfferBase[0];
        }

        public void PurchaseProduct(IAPProduct product)
        {
            if (storeController == null)
            {
                // The message and the product go to the listeners, and no store call is made.
                OnFail.Invoke("The store is not available, please try again later.", product);
                return;
            }
            storeController.InitiatePurchase(product.ID);
        }

        public void RestorePurchases()
        {
            // Google Play hands back owned products through ProcessPurchase when the store initializes.
            Debug.Log("RestorePurchases is only needed on iOS");
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            storeController = controller;

            // Only DefaultProducts that the store also lists get metadata, which also releases the
            // callbacks waiting on them.
            foreach (var product in iapInfo.IAPProducts)
            {
                var storeProduct = controller.products.WithID(product.ID);
                if (product is DefaultProduct defaultProduct && storeProduct != null)
                    defaultProduct.SetProductMetadata(storeProduct.metadata);
            }
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.LogWarning("IAPManager: store initialization failed: " + error);
            OnInitializeFail.Invoke(error.ToString());
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            // An id that is not in the asset grants nothing and raises no event, yet is still
            // reported Complete below.
            var product = GetProduct(args.purchasedProduct.definition.id);
            if (product != null)
            {
                // The grant and the purchased flag are set before Complete is returned, because
                // Complete closes the store transaction.
                product.OnProductPurchase();
                OnPurchase.Invoke(product);
            }
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            // GetProduct returns null here when the asset does not list the id.
            OnFail.Invoke("Purchase failed: " + failureReason, GetProduct(product.definition.id));
        }
    }
}
