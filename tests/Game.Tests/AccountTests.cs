using I2.Loc;
using WelbeVel.UI;
using Xunit;

public class AccountTests : GameRun
{
    static string ShownMessage()
    {
        Assert.Equal(Scenes.OkayBox, MenuManager.Instance.currentMenu.Id);
        return MenuManager.Instance.currentMenu.MenuRect.GetComponent<MessageMenu>().Message;
    }

    [Fact]
    public void GoldAndCashAreEarnedAndSpentAndAShortPurchaseIsRefused()
    {
        Start();
        var account = Account.Instance;
        EventManager.Pickup(PickupType.Gold, 30);
        EventManager.Pickup(PickupType.Cash, 500);
        Assert.True(account.PurchaseItem(20, CurrencyType.HardCurrency));
        Assert.True(account.PurchaseItem(450, CurrencyType.SoftCurrency));
        Assert.Equal((10, 50), (account.HardCurrency, account.SoftCurrency));

        Assert.False(account.PurchaseItem(11, CurrencyType.HardCurrency));
        Assert.Equal(10, account.HardCurrency);
        Assert.Equal(ScriptLocalization.Get("Messages/Not Enough Gold Message"), ShownMessage());
    }

    [Fact]
    public void EachCurrencyPaysOnlyForItselfDownToZero()
    {
        Start();
        var account = Account.Instance;
        EventManager.Pickup(PickupType.Gold, 100);
        Assert.False(account.PurchaseItem(50, CurrencyType.SoftCurrency));
        Assert.Equal(ScriptLocalization.Get("Messages/Not Enough Cash Message"), ShownMessage());
        Assert.True(account.PurchaseItem(100, CurrencyType.HardCurrency));
        Assert.Equal((0, 0), (account.HardCurrency, account.SoftCurrency));
    }

    [Fact]
    public void ControlsAndCurrenciesComeBackAfterARestart()
    {
        Start();
        EventManager.Pickup(PickupType.Gold, 75);
        EventManager.Pickup(PickupType.Cash, 1200);
        EventManager.SetMovementControl((int)ThrottleType.Paddels);
        EventManager.SetCameraControl((int)ControlType.Tilt);

        Restart();
        var account = Account.Instance;
        Assert.Equal((75, 1200), (account.HardCurrency, account.SoftCurrency));
        Assert.Equal((ThrottleType.Paddels, ControlType.Tilt), (account.MovementControls, account.RotateControls));
    }
}
