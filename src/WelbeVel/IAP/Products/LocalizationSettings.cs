/*
 * Three serializable flags choosing whether a product's title, price and description use localized
 * text; all default to on.
 */
using System;

namespace WelbeVel.IAP.Products
{
    [Serializable]
    public class LocalizationSettings
    {
        public bool UseLocalizedTitel = true;
        public bool UseLocalizedPrice = true;
        public bool UseLocalizedDescription = true;
    }
}
