/*
 * A purchase button that shows a product normally but switches to a matching special-offer product
 * while that offer runs. Setting an unpurchased product subscribes the button to every special
 * offer's OnNewOffer. OnSpecialOffer swaps IAPProduct to an active offer's product when both share
 * a ProductGroup, and swaps back when that offer ends. SetSpecialOfferInformation toggles the
 * discount, timer and default-price objects and loads the price, sprite and end time. Update
 * counts the timer down to the offer's end.
 */
using System;
using WelbeVel.IAP.Products;
using WelbeVel.IAP.SpecialOffers;
using WelbeVel.IAP.UI;
using WelbeVel.UI;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace WelbeVel.IAP.SpecialOffers.UI
{
    public partial class IAPButtonSpecialOffer : IAPButtonDefault
    {
        public GameObject DiscountGameObject;
        public GameObject TimerObject;
        public GameObject DefaultPriceGameObject;
        public Text DefaultPrice;
        public Text DiscountText;
        public Text TimerText;

        /// <summary>
        /// The product given through SetProduct; IAPProduct points to it or to the active offer's
        /// product. Both SetProduct overloads cast directly, so products given to this button must
        /// be DefaultProduct.
        /// </summary>
        protected DefaultProduct defaultProduct;
        protected SpecialOfferBase currentSpecialOffer;
        protected DateTime OfferEndTime;

        public IAPButtonSpecialOffer() => OfferEndTime = new DateTime();

        public override void SetProduct(string id)
        {
            // Turning the old state off first unsubscribes from offers and purchases before the
            // product changes.
            if (IAPProduct != null)
                SetButtonState(false);

            ProductId = id;
            // An empty id stores the empty ProductId and returns, leaving the previous IAPProduct
            // and defaultProduct untouched.
            if (id == string.Empty)
                return;

            IAPProduct = Singleton<IAPManager>.Instance.GetProduct(id);
            defaultProduct = (DefaultProduct) IAPProduct;

            // Resets to the non-offer layout first; SetButtonState(true) below re-subscribes and
            // reapplies any offer that is already active.
            SetSpecialOfferInformation(false);

            if (IAPProduct != null)
            {
                SetButtonInfo();
                SetButtonState(!IAPProduct.IsPurchased && IAPProduct != null);
            }
        }

        /// <summary>
        /// Sets the IAP id for this button to call.
        /// </summary>
        /// <param name="product"></param>
        public override void SetProduct(IAPProduct product)
        {
            if (IAPProduct != null)
                SetButtonState(false);

            // product must not be null, because its ID is read before any check.
            ProductId = product.ID;
            IAPProduct = product;

            defaultProduct = (DefaultProduct)IAPProduct;

            SetSpecialOfferInformation(false);

            if (IAPProduct != null)
            {
                SetButtonInfo();
                SetButtonState(!IAPProduct.IsPurchased && IAPProduct != null);
            }
        }

        protected override void SetButtonInfo()
        {
            base.SetButtonInfo();

            // The default product's price goes into DefaultPrice, so the regular price stays
            // visible while an offer replaces the main price.
            if (defaultProduct != null)
                defaultProduct.GetProductMetadata(metaData =>
                {
                    if (DefaultPrice != null)
                        DefaultPrice.text = metaData.localizedPriceString;
                });
        }

        protected virtual void OnSpecialOffer(SpecialOfferBase specialOffer, bool isSpecialOffer)
        {
            IAPProduct product = specialOffer.GetProduct();

            // An event from the offer now shown that has ended, or has lost its product, reverts
            // the button to defaultProduct and clears currentSpecialOffer.
            if (currentSpecialOffer != null && currentSpecialOffer == specialOffer)
            {
                if (product == null || !isSpecialOffer)
                {
                    IAPProduct = defaultProduct;
                    SetSpecialOfferInformation(false);
                    SetButtonInfo();
                    currentSpecialOffer = null;
                    return;
                }
            }
            // Offers without a group, and events that arrive before a default product is set, are
            // ignored.
            if (product == null || defaultProduct == null || product.ProductGroup == string.Empty)
                return;

            if (product.ProductGroup == defaultProduct.ProductGroup)
            {
                if (isSpecialOffer)
                {
                    IAPProduct = product;
                    // currentSpecialOffer must be set before SetSpecialOfferInformation(true),
                    // which reads its product and end time.
                    currentSpecialOffer = specialOffer;
                    SetSpecialOfferInformation(true);
                    currentSpecialOffer = specialOffer;
                }
            }
        }

        protected virtual void SetSpecialOfferInformation(bool isSpecialOffer)
        {
            if (DiscountGameObject != null)
                DiscountGameObject.SetActive(isSpecialOffer);

            if (TimerObject != null)
                TimerObject.SetActive(isSpecialOffer);

            if (DefaultPriceGameObject != null)
                DefaultPriceGameObject.SetActive(isSpecialOffer);

            // The shown product is the current offer's product when isSpecialOffer is true,
            // otherwise defaultProduct; it must be a DefaultProduct for the cast.
            var iapProduct = isSpecialOffer ? currentSpecialOffer.GetProduct() : defaultProduct;
            var product = (DefaultProduct)iapProduct;

            if (isSpecialOffer)
            {
                // The current offer must be a DailyOffer here; its end time drives the Update
                // countdown.
                if (currentSpecialOffer != null)
                    OfferEndTime = ((DailyOffer) currentSpecialOffer).GetEndTime();

                if (product != null)
                {
                    product.GetProductMetadata(SetProductInfo);
                    // A bought offer product stays visible but cannot be pressed.
                    button.Interactable = !iapProduct.IsPurchased;

                    if (Image != null && product.Sprite != null)
                        Image.sprite = product.Sprite;
                }
                if (iapProduct is ISpecialOffer offer && DiscountText != null)
                    DiscountText.text = offer.Discount;
            }
            else
            {
                if (product != null)
                    product.RemoveProductMetadata(SetProductInfo);

                if (Image != null)
                    Image.sprite = null;
            }
        }

        public override void ProductPurchase()
        {
            base.ProductPurchase();

            SetSpecialOfferInformation(false);
        }

        public override void SetButtonState(bool value)
        {
            // DisableObject hides the whole button, while DisableInteractable keeps it visible but
            // unpressable; any other state changes nothing here.
            switch (ProductPurchaseState)
            {
                case IAPButton.ButtonState.DisableObject:
                    gameObject.SetActive(value);
                    break;
                case IAPButton.ButtonState.DisableInteractable:
                    button.Interactable = value;
                    break;
            }

            if (value)
            {
                foreach (var offer in Singleton<IAPManager>.Instance.GetSpecialOffers())
                {
                    offer.OnNewOffer += OnSpecialOffer;
                    // Each offer's current state is applied at once, so an offer that is already
                    // running shows without waiting for its next event.
                    OnSpecialOffer(offer, offer.IsSpecialOffer);
                }

                // Removing before adding keeps OnProductPurchase registered only once, however
                // often the state is set to true.
                Singleton<IAPManager>.Instance.OnPurchase.RemoveListener(OnProductPurchase);
                Singleton<IAPManager>.Instance.OnPurchase.AddListener(OnProductPurchase);
            }
            else
            {
                foreach (var offer in Singleton<IAPManager>.Instance.GetSpecialOffers())
                    offer.OnNewOffer -= OnSpecialOffer;

                Singleton<IAPManager>.Instance.OnPurchase.RemoveListener(OnProductPurchase);
            }          
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (DiscountGameObject != null)
                DiscountGameObject.SetActive(false);

            // A purchased default product keeps the plain layout, and no offer subscriptions are
            // added.
            if (defaultProduct != null && defaultProduct.IsPurchased)
                SetSpecialOfferInformation(false);
            else
            {
                var specialOffers = Singleton<IAPManager>.Instance.GetSpecialOffers(); 

                if (specialOffers != null)
                {
                    foreach (var offer in specialOffers)
                    {
                        offer.OnNewOffer += OnSpecialOffer;
                        OnSpecialOffer(offer, offer.IsSpecialOffer);
                    }
                }
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            var specialOffers = Singleton<IAPManager>.Instance.GetSpecialOffers();
            if (specialOffers != null)
            {
                foreach (var offer in specialOffers)
                    offer.OnNewOffer -= OnSpecialOffer;
            }
        }

        protected void Update()
        {
            if (TimerText != null && currentSpecialOffer != null)
            {
                // Example: 1 day, 2 h, 3 min and 4 s left shows 02:03:04 because only the Hours
                // component is used; a passed end time shows 00:00:00.
                var timeSpan = OfferEndTime.Subtract(DateTime.Now);

                if (timeSpan.Ticks < 0)
                    timeSpan = new TimeSpan();

                SetTimeText($"{timeSpan.Hours:D2}:{timeSpan.Minutes:D2}:{timeSpan.Seconds:D2}");
            }
        }

        protected virtual void SetTimeText(string time)
        {
            if (TimerText != null)
                TimerText.text = time;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            // Unsubscribes from every offer so a destroyed button gets no further OnNewOffer
            // calls.
            var specialOffers = Singleton<IAPManager>.Instance.GetSpecialOffers();
            if (specialOffers != null)
            {
                foreach (var offer in specialOffers)
                    offer.OnNewOffer -= OnSpecialOffer;
            }
        }
    }
}
