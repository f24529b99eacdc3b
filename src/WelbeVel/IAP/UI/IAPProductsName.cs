/*
 * Inspector attributes for in-app products. IAPProductsNameAttribute marks a field as holding
 * product names and carries the product type to list. IAPSpecialOfferMenuAttribute narrows that
 * type to SpecialOfferBase. IAPProductMenuAttribute tags a class with a type and a special-offer
 * flag.
 */
using UnityEngine;
using WelbeVel.IAP.Products;
using WelbeVel.IAP.SpecialOffers;

namespace WelbeVel.IAP.UI
{
    public class IAPProductsNameAttribute : PropertyAttribute
    {
        protected System.Type productType;

        public IAPProductsNameAttribute()
        {
            // Without an argument the listed type is IAPProduct.
            productType = typeof(IAPProduct);
        }

        public IAPProductsNameAttribute(System.Type customType)
        {
            productType = customType;
        }

        public virtual System.Type ProductType
        {
            get { return productType; }
        }

    }

    [System.AttributeUsage(System.AttributeTargets.Class)]
    public class IAPProductMenuAttribute : System.Attribute
    {
        public readonly System.Type Type;
        public readonly bool SpecialOffer;
        /// <summary>
        /// This constructor leaves SpecialOffer false.
        /// </summary>
        public IAPProductMenuAttribute(System.Type type)
        {
            Type = type;
        }
        public IAPProductMenuAttribute(System.Type type,bool specialOffer)
        {
            Type = type;
            SpecialOffer = specialOffer;
        }
    }

    public class IAPSpecialOfferMenuAttribute : IAPProductsNameAttribute
    {
        public IAPSpecialOfferMenuAttribute()
        {
            productType = typeof(SpecialOfferBase);
        }
    }
}
