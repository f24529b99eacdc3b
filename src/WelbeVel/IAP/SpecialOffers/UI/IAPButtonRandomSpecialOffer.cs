/*
 * An offer button that picks one special offer at random from the IAPManager's offers whose
 * product is either unpurchased or consumable, and avoids repeating the last pick when there is a
 * choice. On the first pick after construction it prefers the offer whose product ID is "Tiger
 * Sale". The chosen offer's OnNewOffer event is bound to SetButtonInformation until the button is
 * disabled. The offer object is hidden when nothing is chosen.
 */
using System.Collections.Generic;
using WelbeVel.IAP.SpecialOffers;
using UnityEngine;

namespace WelbeVel.IAP.SpecialOffers.UI
{
    public class IAPButtonRandomSpecialOffer : IAPButtonCurrentSpecialOffer
    {
        /// <summary>
        /// fixedOffer starts true so that only the first SetSpecialOffer call applies the
        /// preferred-offer rule.
        /// </summary>
        public IAPButtonRandomSpecialOffer() : base() => fixedOffer = true;

        protected override void Awake() => base.Awake();

        protected override void SetSpecialOffer()
        {
            List<SpecialOfferBase> specialOffers = new List<SpecialOfferBase>();

            foreach (var offer in Singleton<IAPManager>.Instance.GetSpecialOffers())
            {
                if(offer != null)
                {
                    var product = offer.GetProduct();
                    if(product != null)
                    {
                        // Consumables stay eligible after purchase because they can be bought
                        // again.
                        if(!product.IsPurchased || product.productType == UnityEngine.Purchasing.ProductType.Consumable)
                            specialOffers.Add(offer);
                    }
                }
            }

            if (specialOffers.Count > 0)
            {
                int r = 0;

                r = Random.Range(0, specialOffers.Count);

                if (specialOffers.Count > 1)
                {
                    // With two or more candidates, this redraw loop ends once the index differs
                    // from the last one; the check compares list positions, not offers.
                    while (r == lastOffer)
                        r = Random.Range(0, specialOffers.Count);

                    lastOffer = r;
                }

                specialOfferBase = specialOffers[r];

                if (fixedOffer)
                {
                    Debug.Log("Country code is: " + System.Globalization.RegionInfo.CurrentRegion.TwoLetterISORegionName);

                    var countryCode = System.Globalization.RegionInfo.CurrentRegion.TwoLetterISORegionName;

                    // Every candidate has a non-null product because of the filter above, so
                    // GetProduct().ID is safe to read here.
                    int tigerSaleIndex = specialOffers.FindIndex(x => x.GetProduct().ID == "Tiger Sale");

                    if(tigerSaleIndex != -1)
                        specialOfferBase = specialOffers[tigerSaleIndex];

                    fixedOffer = false;
                }
            }

            if (specialOfferBase != null)
            {
                specialOfferBase.OnNewOffer += SetButtonInformation;
                SetButtonInformation(specialOfferBase, specialOfferBase.IsSpecialOffer);
            }
            else
                SpecialOfferGameObject.SetActive(false);
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            if (specialOfferBase != null)
            {
                specialOfferBase.OnNewOffer -= SetButtonInformation;
            }
        }
    }
}
