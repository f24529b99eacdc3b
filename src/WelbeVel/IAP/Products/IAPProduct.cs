using UnityEngine;
using UnityEngine.Purchasing;

namespace WelbeVel.IAP.Products
{
    /// <summary>
    /// A store product listed in the IAPInfo asset. A bought non-consumable stays purchased.
    /// </summary>
    public class IAPProduct : ScriptableObject, IProduct
    {
        [SerializeField] protected string id;
        public ProductType productType;
        public string ProductGroup;

        public string ID { get => id; set => id = value; }

        public virtual bool IsPurchased => productType != ProductType.Consumable && SecurePlayerPrefs.GetInt("IAPPurchased_" + id, 0) == 1;

        /// <summary>
        /// Called by IAPManager once the store has charged the product.
        /// </summary>
        public void OnProductPurchase()
        {
            ProductPurchase();
            if (productType != ProductType.Consumable)
                SecurePlayerPrefs.SetInt("IAPPurchased_" + id, 1);
        }

        protected virtual void ProductPurchase()
        {
        }
    }
}
