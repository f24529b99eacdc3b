/*
 * Pickups of 30 gold and 500 cash, then purchases of 20 hard and 450 soft currency, must both
 * succeed and leave 30 − 20 = 10 hard and 500 − 450 = 50 soft currency.
 */
using Xunit;

public class AccountTests : GameRun
{
    [Fact]
    public void GoldAndCashAreEarnedAndSpent()
    {
        Start();
        var account = Account.Instance;
        EventManager.Pickup(PickupType.Gold, 30);
        EventManager.Pickup(PickupType.Cash, 500);
        Assert.True(account.PurchaseItem(20, CurrencyType.HardCurrency));
        Assert.True(account.PurchaseItem(450, CurrencyType.SoftCurrency));
        Assert.Equal((10, 50), (account.HardCurrency, account.SoftCurrency));
        // The secure store's own keys count as present.
        Assert.True(SecurePlayerPrefs.HasKey("HardCurrency"));
    }
}
