/*
 * Callback for offer changes, taking the offer and its isSpecialOffer flag.
 */
namespace WelbeVel.IAP.SpecialOffers
{
    public delegate void OfferEventHandler(SpecialOfferBase specialOffer, bool isSpecialOffer);
}
