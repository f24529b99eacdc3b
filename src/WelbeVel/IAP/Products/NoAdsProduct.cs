/*
 * A product whose purchase handling clears the account's CanShowAd flag, so ads are no longer
 * allowed.
 */
using UnityEngine;

namespace WelbeVel.IAP.Products
{
    public class NoAdsProduct : DefaultProduct
    {

        protected override void ProductPurchase()
        {
            Singleton<Account>.Instance.CanShowAd = false;
        }
    }
}
