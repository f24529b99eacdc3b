/*
 * Anything with a store ID; IAPProduct implements it over its serialized id field.
 */
namespace WelbeVel.IAP.Products
{
    public interface IProduct
    {
        string ID { get; set; }
    }
}
