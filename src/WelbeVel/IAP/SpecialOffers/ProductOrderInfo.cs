/*
 * Pairs a product id with an integer index.
 */
namespace WelbeVel.IAP.SpecialOffers
{
    public class ProductOrderInfo
    {
        public int Index;
        public string ProductId;
    }
}
