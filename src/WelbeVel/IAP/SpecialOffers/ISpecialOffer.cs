/*
 * An offer that exposes its discount as a string.
 */
namespace WelbeVel.IAP.SpecialOffers
{
    public interface ISpecialOffer
    {
        string Discount { get; }
    }
}
