/*
 * A default product that also acts as a special offer, holding a serialized discount string that
 * offer buttons show as their discount text.
 */
using WelbeVel.IAP.SpecialOffers;
using UnityEngine;

namespace WelbeVel.IAP.Products
{
    public partial class SpecialOfferProduct : DefaultProduct, ISpecialOffer
    {
        [SerializeField] protected string discount;

        public string Discount { get => discount; set => discount = value;}
    }
}
