/*
 * Button meant to credit a fixed amount of one currency and log an analytics event. Awake finds
 * the button on this object, hides it and subscribes to its click. AddFreeMoney adds Amount to
 * hard or soft currency by Type, leaves balances alone when no account exists, and logs the event
 * either way.
 */
using UnityEngine;
using WelbeVel;
using WelbeVel.Ads;
using WelbeVel.Analytics;

public partial class FreeMoneyButton : MonoBehaviour {
  public CurrencyType Type;
  public int Amount;

  private WelbeVel.UI.UIButton _button;

  protected void Awake() {
    _button = GetComponent<WelbeVel.UI.UIButton>();
    _button.gameObject.SetActive(false);
    _button.onClick.AddListener(Onclick);

    Debug.LogWarning("<color=green>Would check if heyzap video ad loaded here</color>");
  }

  protected void Onclick() {
  }

  protected void AddFreeMoney() {
    // Without an account nothing is credited, though the event below is still sent.
    if (Account.Instance != null) {
      switch (Type) {
        case CurrencyType.HardCurrency:
          Account.Instance.HardCurrency += Amount;
          break;
        case CurrencyType.SoftCurrency:
          Account.Instance.SoftCurrency += Amount;
          break;
      }
    }
    AnalyticsManager.CreateEvent("VideoRewards", "Free Gold");
  }
}
