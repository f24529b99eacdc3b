using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

namespace WelbeVel.IAP.Products
{
    /// <summary>
    /// A product shown in the shop with its title and picture; its store price and texts arrive once the store is initialized.
    /// </summary>
    public class DefaultProduct : IAPProduct
    {
        public string Titel;
        public Sprite Sprite;

        protected ProductMetadata metadata;
        protected List<Action<ProductMetadata>> waiting = new List<Action<ProductMetadata>>();

        /// <summary>
        /// Gives the store data to the callback now, or as soon as the store delivers it.
        /// </summary>
        public void GetProductMetadata(Action<ProductMetadata> callback)
        {
            if (metadata != null)
                callback(metadata);
            else
                waiting.Add(callback);
        }

        public void RemoveProductMetadata(Action<ProductMetadata> callback)
        {
            waiting.Remove(callback);
        }

        public void SetProductMetadata(ProductMetadata data)
        {
            metadata = data;
            var callbacks = waiting.ToArray();
            waiting.Clear();
            foreach (var callback in callbacks)
                callback(data);
        }
    }
}
