/*
 * Two ways to order products: as listed, or at random.
 */
namespace WelbeVel.IAP.SpecialOffers
{
    public enum ProductOrder { InOrder, Random }
}
