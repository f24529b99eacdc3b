/*
 * A wheel that uses purchased spins. It derives from DailySpin but keeps its spin count under its
 * own key, so paid and daily spins never mix. BuySpins maps a pack size to a product name, and
 * Purchase adds that many spins through the SpinCount setter, which raises OnSpinChanged and
 * saves. After a spin, OnSpinWheelComplete grants the landed prize, shows its text, uses up one
 * spin and notifies listeners.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

using WelbeVel;
using WelbeVel.IAP;
using WelbeVel.IAP.Products;
using WelbeVel.SpinTheWheel;

public partial class PaidSpin : DailySpin
{
    /// <summary>
    /// Spins granted by the pack being bought; BuySpins sets it, Purchase may overwrite it from the
    /// product name, and OnPurchase reads it.
    /// </summary>
    private int IAPspinBuyAmount;

    protected override void OnEnable()
    {
        base.OnEnable ();

        SpinEffect.SetActive(true);
	}

    protected override void OnDisable()
    {
        base.OnDisable();
        // Unhooking both handlers here stops the purchase manager from calling back into a
        // disabled wheel.
        IAPManager.Instance.OnPurchase.RemoveListener(OnPurchase);
        IAPManager.Instance.OnInitializeFail.RemoveListener(OnPurchaseFailed);
    }

    /// <summary>
    /// The base is called with false, and then SaveSpin writes the count under the purchased-spin
    /// key.
    /// </summary>
    public override void Save(bool doSaveSpin = true)
    {
        base.Save(false);

        SaveSpin();
    }

    public override void Load(bool doLoadSpin = true)
    {
        base.Load(false);

        LoadSpin();
    }

    public override void SaveSpin()
    {
        // This key is separate from the daily SpinTheWheel_SpinCount, and DailySpinGlow reads it
        // too.
        SecurePlayerPrefs.SetInt("SpinTheWheel_IAPSpins", _spinCount);
    }

    public override void LoadSpin()
    {
        // Defaults to 0, while the daily count defaults to 2.
        _spinCount = SecurePlayerPrefs.GetInt("SpinTheWheel_IAPSpins", 0);
    }

    public override void SpinWheel()
    {
        SpinEffect.SetActive(true);

        base.SpinWheel();
    }

    protected override void OnSpinWheelComplete()
    {
        WheelItems[CurrentItem].PlayWinningEffect();

        if (WheelItems[CurrentItem].ItemName != "Treasure Chest")
        {
            WheelItems[CurrentItem].GetReward();
        }
        else
        {
            // The chest reward fires after 1.5 s on unscaled time, so it still runs when timeScale
            // is 0.
            DOVirtual.DelayedCall(1.5f, () => WheelItems[CurrentItem].GetReward(), true).SetUpdate(true);
        }

        if (TextShakeEffect != null)
        {
            TextShakeEffect.gameObject.SetActive(true);
            TextShakeEffect.SetTextValue(WheelItems[CurrentItem].PopupMessage);
        }


        TweenWheelToMidPoint();

        // ItemClaimed lowers _spinCount directly and skips the setter, which is why SpinChanged is
        // called at the end to raise OnSpinChanged.
        ItemClaimed(CurrentItem);

        if (SpinWheelComplete != null)
            SpinWheelComplete.Invoke();

        if (OnSpinComplete != null)
            OnSpinComplete(this);

        Save();
        SpinChanged();
    }
    /// <summary>
    /// Pack sizes map 1→IAPSpinPack1, 3→IAPSpinPack2, 5→IAPSpinPack3; any other amount leaves the
    /// name empty, so nothing is bought and the effect stays on.
    /// </summary>
    public void BuySpins(int BuyAmount)
    {
        

        string itemName = string.Empty;
        IAPspinBuyAmount = BuyAmount;
		switch (BuyAmount)
        {
            case 3:
                itemName = "IAPSpinPack2";
                break;
            case 1:
                itemName = "IAPSpinPack1";
                break;
            case 5:
                itemName = "IAPSpinPack3";
                break;
            default:
                break;
        }

        if (itemName != string.Empty)
        {
            this.SpinEffect.SetActive(false);
            this.Purchase(itemName);

        }
        
    }

    /// <summary>
    /// The product name overrides the amount BuySpins stored; an unknown name keeps the previous
    /// amount. Example: "IAPSpinPack2" with 4 spins held gives 7.
    /// </summary>
    public void Purchase(string ProductName)
    {

        Debug.Log("测试 " + ProductName+"___1");

        if (ProductName == "IAPSpinPack3")
        {
            IAPspinBuyAmount = 5;
        }
        else if (ProductName == "IAPSpinPack2")
        {
            IAPspinBuyAmount = 3;
        }
        else  if (ProductName == "IAPSpinPack1")
        {
            IAPspinBuyAmount = 1;
        }
        SpinCount = SpinCount +  IAPspinBuyAmount;
        Save();
    }

    public void OnPurchase(IAPProduct obj)
    {
        // The stored amount is added again here, and the handlers are then removed so this runs
        // once per registration.
        SpinCount = SpinCount + IAPspinBuyAmount;

        IAPManager.Instance.OnPurchase.RemoveListener(OnPurchase);
        IAPManager.Instance.OnInitializeFail.RemoveListener(OnPurchaseFailed);

        if (!Application.isEditor)
            WelbeVel.Analytics.AnalyticsManager.CreateEvent("IAP SpinPack", ": Purchased " + obj.ID);

        Save();
       

    }

    /// <summary>
    /// A failure only unhooks the handlers and leaves the spin count unchanged.
    /// </summary>
    public void OnPurchaseFailed(string PurchaseFailureReason)
    {
        IAPManager.Instance.OnPurchase.RemoveListener(OnPurchase);
        IAPManager.Instance.OnInitializeFail.RemoveListener(OnPurchaseFailed);
    }
}
