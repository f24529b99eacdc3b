/*
 * Binds a buy button to the first special offer that reports IsSpecialOffer when the button is
 * enabled. If no offer is running, it listens to every offer's OnNewOffer so that it can bind to
 * one later. Each OnNewOffer call shows SpecialOfferGameObject only when the offer is on and has a
 * product, and then passes that product to the base SetProduct. Disabling the button unsubscribes
 * it from every offer.
 */
using System;
using UnityEngine;
using WelbeVel.IAP.UI;

namespace WelbeVel.IAP.SpecialOffers.UI
{
    /// <summary>
    /// Sells the special offer that is running now; its SpecialOfferGameObject shows only while there is one.
    /// </summary>
    public class IAPButtonCurrentSpecialOffer : IAPButtonDefault
    {
        public GameObject SpecialOfferGameObject;

        protected SpecialOfferBase specialOfferBase;
        protected bool fixedOffer;
        protected int lastOffer = -1;

        protected override void OnEnable()
        {
            base.OnEnable();
            SetSpecialOffer();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            // Removes the handler from every offer, which covers both ways SetSpecialOffer
            // subscribes; removing a handler that was never added does nothing.
            foreach (var offer in Singleton<IAPManager>.Instance.GetSpecialOffers())
                if (offer != null)
                    offer.OnNewOffer -= SetButtonInformation;
        }

        protected virtual void SetSpecialOffer()
        {
            // Array.Find returns the first entry that is non-null and running, or null when there
            // is none.
            specialOfferBase = Array.Find(Singleton<IAPManager>.Instance.GetSpecialOffers(), x => x != null && x.IsSpecialOffer);

            if (specialOfferBase != null)
            {
                specialOfferBase.OnNewOffer += SetButtonInformation;
                SetButtonInformation(specialOfferBase, specialOfferBase.IsSpecialOffer);
            }
            else
            {
                // An offer that starts later shows when it is raised.
                foreach (var offer in Singleton<IAPManager>.Instance.GetSpecialOffers())
                    if (offer != null)
                        offer.OnNewOffer += SetButtonInformation;
                SpecialOfferGameObject.SetActive(false);
            }
        }

        protected virtual void SetButtonInformation(SpecialOfferBase specialOffer, bool isSpecialOffer)
        {
            var product = specialOffer.GetProduct();
            // An offer that is on but has no product still hides the object, and the button keeps
            // its old product.
            SpecialOfferGameObject.SetActive(isSpecialOffer && product != null);
            if (isSpecialOffer && product != null)
                SetProduct(product);
        }
    }
}
