using WelbeVel.IAP.Products;
using WelbeVel.IAP.SpecialOffers;
using UnityEngine;

namespace WelbeVel.IAP
{
    [System.Serializable]
    public partial class IAPInfo : ScriptableObject
    {
        public IAPProduct[] IAPProducts;
        public SpecialOfferBase[] SpecialOffers;

        /// <summary>
        /// Load and return the IAPInfo asset.
        /// </summary>
        /// <returns></returns>
        public static IAPInfo LoadIAPInfo()
        {
            return (IAPInfo)Resources.Load("WelbeVel/IAP", typeof(IAPInfo));
        }

        /// <summary>
        /// Get IAP with given ID.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public IAPProduct GetIAPProduct(string id)
        {
            if (IAPProducts == null)
                return null;

            return System.Array.Find(IAPProducts, x => x.ID == id);
        }

        /// <summary>
        /// Specific IAPProducts by type(On Purchased, Daily, etc...).
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T[] GetIAPProducts<T>() where T : IAPProduct
        {
            if (IAPProducts == null)
                return null;

            var tempList = new System.Collections.Generic.List<T>();

            foreach (var item in IAPProducts)
            {
                if (item.GetType() == typeof(T))
                    tempList.Add((T)item);
            }

            return tempList.ToArray();
        }

        /// <summary>
        /// Get SpecialOffer with given ID.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public SpecialOfferBase GetSpecialOffer(string id)
        {
            if (SpecialOffers == null)
                return null;

            return System.Array.Find(SpecialOffers, x => x.ID == id);
        }

        /// <summary>
        /// Specific SpecialOfferss by type(static, special time, random)
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T[] GetSpecialOffers<T>() where T : SpecialOfferBase
        {
            if (SpecialOffers == null)
                return null;

            var tempList = new System.Collections.Generic.List<T>();

            foreach (var item in SpecialOffers)
            {
                if (item.GetType() == typeof(T))
                    tempList.Add((T)item);
            }

            return tempList.ToArray();
        }
    }
}
