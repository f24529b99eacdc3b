/*
 * Wires a UIButton to one product. Awake hooks the click and, if ProductId was set in the
 * inspector, has the subclass load that product through SetProduct. SetButtonState applies the
 * chosen hiding rule. It also keeps the IAPManager OnPurchase subscription only while the product
 * can still be bought, so a reported purchase reaches ProductPurchase, which checks IsPurchased
 * again.
 */
using UnityEngine;
using WelbeVel.IAP.Products;
using WelbeVel.UI;

namespace WelbeVel.IAP.UI
{
    /// <summary>
    /// A button that buys one product when tapped; a product that can't be bought any more hides or disables it.
    /// </summary>
    public abstract class IAPButton : MonoBehaviour
    {
        public enum ButtonState { None, DisableObject, DisableInteractable }

        public string ProductId;
        public ButtonState ProductPurchaseState = ButtonState.DisableInteractable;

        protected IAPProduct IAPProduct;
        protected UIButton button;

        protected virtual void Awake()
        {
            // The same GameObject must carry a UIButton; without one, the listener line below
            // throws.
            button = GetComponent<UIButton>();
            button.onClick.AddListener(OnClick);

            if (!string.IsNullOrEmpty(ProductId))
                SetProduct(ProductId);
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }

        public virtual void OnDestroy()
        {
            if (IAPManager.UnSafeInstance != null)
                IAPManager.UnSafeInstance.OnPurchase.RemoveListener(OnProductPurchase);
        }

        public abstract void SetProduct(string id);

        public abstract void SetProduct(IAPProduct product);

        public virtual void SetButtonState(bool value)
        {
            // With None, neither the object nor the button changes; only the purchase subscription
            // below follows value.
            switch (ProductPurchaseState)
            {
                case ButtonState.DisableObject:
                    gameObject.SetActive(value);
                    break;
                case ButtonState.DisableInteractable:
                    button.Interactable = value;
                    break;
            }

            if (value)
            {
                // Removing first keeps repeated true calls from adding the listener more than
                // once, since a UnityEvent accepts duplicates.
                Singleton<IAPManager>.Instance.OnPurchase.RemoveListener(OnProductPurchase);
                Singleton<IAPManager>.Instance.OnPurchase.AddListener(OnProductPurchase);
            }
            else
                Singleton<IAPManager>.Instance.OnPurchase.RemoveListener(OnProductPurchase);
        }

        protected virtual void OnClick()
        {
            if (IAPProduct != null && !IAPProduct.IsPurchased)
                Singleton<IAPManager>.Instance.PurchaseProduct(IAPProduct);
        }

        protected void OnProductPurchase(IAPProduct product)
        {
            // Compares by reference, so only the exact product instance this button holds counts.
            if (product == IAPProduct)
                ProductPurchase();
        }

        /// <summary>
        /// Runs after this button's product was bought.
        /// </summary>
        public virtual void ProductPurchase()
        {
            SetButtonState(!IAPProduct.IsPurchased);
        }
    }
}
