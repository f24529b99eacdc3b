/*
 * Endless mode's end screen, reusing the mission finish screen's bars, tweens and reward video
 * button. OnEnable picks the wave stats by outcome (the cleared wave on success, the whole run on
 * failure), copies kill and drop rewards into the base fields, calls the overridden
 * SetEndScreenResult to animate bars and credit the account, then pauses time. While enabled,
 * account changes refresh the balance labels. A second video button grants a repair special.
 */
using UnityEngine;
using Store;
using WelbeVel.Analytics;
using WelbeVel.Ads;
using I2.Loc;
using Cryptography;
using WelbeVel.UI;
using DG.Tweening;
using WelbeVel;

public partial class EndlessFinishUI : MissionFinishUI {
  public UIButton RepairVideo;
  public GameObject RepairPulse;
  public StatsBar SpecialWeaponShopCurrency;

  /// <summary>
  /// Set in OnEnable and read by SetEndScreenResult and RewardVideoComplete, so OnEnable must run
  /// before either.
  /// </summary>
  private EndlessManager.WaveStats stats;

  private void OnEnable() {
    // Removed again in OnDisable; the pairing keeps handlers from piling up across repeated
    // enables.
    Account.Instance.OnChanged += OnAccountChanged;

    if (RewardVideo != null) {
      RewardVideo.Interactable = true;
    }

    if (RepairVideo != null) {
      RepairVideo.Interactable = true;
      // Added on each enable and removed on disable, so one click runs OnRepairClick once.
      RepairVideo.onClick.AddListener(OnRepairClick);
      RepairPulse.SetActive(true);
    }

    if (CurrentEpisodeText != null) {
      CurrentEpisodeText.text = EndlessManager.Instance.CurrentWave.ToString();
    }

    switch (FailType) {
      case MissionFinishUI.eFailType.Complete: {
          // A cleared wave reports only its own stats; ResetPlayer runs after they are read.
          stats = EndlessManager.Instance.CurrentWaveStats;

          SpecialWeaponShopCurrency.CashText.text = Account.Instance.SoftCurrency.ToString();
          SpecialWeaponShopCurrency.GoldText.text = Account.Instance.HardCurrency.ToString();

          EndlessManager.Instance.ResetPlayer();
          break;
        }
      case MissionFinishUI.eFailType.Failed: {
          stats = EndlessManager.Instance.TotalWaveStats;

          // Only the failure path reads the repair cost.
          _repairCost = GameStats.Instance.DamageCost;
          break;
        }
      default: {
          stats = EndlessManager.Instance.TotalWaveStats;
          break;
        }
    }

    _unitsDestroyed = stats.KillRewards;
    // Rounded to the nearest whole amount, e.g. 12.6 becomes 13.
    _itemDropsMoney = Mathf.RoundToInt(stats.ItemDropsSoft);
    _itemDropsGold = Mathf.RoundToInt(stats.ItemDropsHard);

    CurrentCurrency.CashText.text = Account.Instance.SoftCurrency.ToString();
    CurrentCurrency.GoldText.text = Account.Instance.HardCurrency.ToString();

    SetEndScreenResult();

    // Pauses gameplay while the screen is up; the bar tweens use SetUpdate(true), so they still
    // animate at time scale zero.
    Time.timeScale = 0f;
  }

  private void OnDisable() {
    Account.Instance.OnChanged -= OnAccountChanged;
    if (RepairVideo != null)
      RepairVideo.onClick.RemoveListener(OnRepairClick);
  }

  /// <summary>
  /// The shop balance labels are refreshed only after a cleared wave; the main balance always is.
  /// </summary>
  protected void OnAccountChanged() {
    if (this.FailType == MissionFinishUI.eFailType.Complete) {
      SpecialWeaponShopCurrency.CashText.text = Account.Instance.SoftCurrency.ToString();
      SpecialWeaponShopCurrency.GoldText.text = Account.Instance.HardCurrency.ToString();
    }
    CurrentCurrency.CashText.text = Account.Instance.SoftCurrency.ToString();
    CurrentCurrency.GoldText.text = Account.Instance.HardCurrency.ToString();
  }

  /// <summary>
  /// Both branches compute the ship bonus as the multiplied reward minus the reward, truncated: a
  /// wave reward of 200 with multiplier 1.25 gives (int)(250 - 200) = 50, and a multiplier of 1
  /// gives 0.
  /// </summary>
  protected override void SetEndScreenResult() {
    PlayerShipData playerData = null;
    int WaveReward;
    int HardCurrencyReward;

    switch (FailType) {
      case MissionFinishUI.eFailType.Complete: {
          // Kill rewards are part of the wave reward here, so the cleared-wave screen has no
          // separate kills bar.
          WaveReward = stats.WaveRewardsSoft + stats.KillRewards;
          HardCurrencyReward = stats.WaveRewardsHard;

          if (playerData == null) {
            playerData = Database.Instance.GetTankData(Account.Instance.CurrentShipIndex);
          }

          softBonus = (int)((WaveReward * playerData.RewardMultiplier) - WaveReward);
          hardBonus = (int)((HardCurrencyReward * playerData.RewardMultiplier) - HardCurrencyReward);

          SetBarStats(MissionRewardBar, 0f, WaveReward, HardCurrencyReward, false, true);
          SetBarStats(GoldenShipBonus, Speed, softBonus, hardBonus, false, true);
          // Bars are staggered by Speed: reward at 0, bonus at Speed, total at twice Speed.
          SetBarStats(TotalBar, Speed * 2f, WaveReward + softBonus, HardCurrencyReward + hardBonus, false, true);

          // The chained assignments put the pre-credit balance in both label sets, so the pulse
          // below visibly changes them.
          CurrentCurrency.CashText.text = SpecialWeaponShopCurrency.CashText.text = Account.Instance.SoftCurrency.ToString();
          CurrentCurrency.GoldText.text = SpecialWeaponShopCurrency.GoldText.text = Account.Instance.HardCurrency.ToString();

          // With 200 soft and a bonus of 50, the account gains 250.
          Account.Instance.SoftCurrency += WaveReward + softBonus;
          Account.Instance.HardCurrency += HardCurrencyReward + hardBonus;

          PulseEffect(CurrentCurrency, Account.Instance.SoftCurrency, Account.Instance.HardCurrency, Speed * 3f);
          break;
        }
      case MissionFinishUI.eFailType.Failed: {
          CurrentCurrency.CashText.text = Account.Instance.SoftCurrency.ToString();
          CurrentCurrency.GoldText.text = Account.Instance.HardCurrency.ToString();

          WaveReward = stats.WaveRewardsSoft + stats.KillRewards;
          HardCurrencyReward = stats.WaveRewardsHard;

          if (playerData == null) {
            playerData = Database.Instance.GetTankData(Account.Instance.CurrentShipIndex);
          }

          softBonus = (int)((WaveReward * playerData.RewardMultiplier) - WaveReward);
          hardBonus = (int)((HardCurrencyReward * playerData.RewardMultiplier) - HardCurrencyReward);

          SetBarStats(MissionRewardBar, 0f, WaveReward, HardCurrencyReward, false, true);
          SetBarStats(GoldenShipBonus, Speed, softBonus, hardBonus, false, true);
          // Failure bars start at 0 and step by Speed up to four Speeds, with the total at five.
          SetBarStats(UnitsDestroyedBar, Speed * 2f, _unitsDestroyed, 0f, false, true);
          SetBarStats(ItemDropsBar, Speed * 3f, _itemDropsMoney, _itemDropsGold, false, true);
          SetBarStats(RepairBar, Speed * 4f, _repairCost, 0, true, true);


          // This total drives only the displayed bar; the account credit below is computed
          // separately from the current wave's stats.
          int soft = WaveReward + softBonus + _itemDropsMoney - _repairCost + _unitsDestroyed;
          int gold = HardCurrencyReward + hardBonus + _itemDropsGold;

          SetBarStats(TotalBar, Speed * 5f, soft, gold, false, true);
          // The cleared waves were paid on their own screens: only the failed wave is paid here.
          EndlessManager.WaveStats unpaid = EndlessManager.Instance.CurrentWaveStats;
          // Multiplier applied once and truncated: 100 soft plus 40 kills at 1.5 credits (int)210
          // = 210.
          Account.Instance.SoftCurrency += (int)((unpaid.WaveRewardsSoft + unpaid.KillRewards) * playerData.RewardMultiplier);
          Account.Instance.HardCurrency += (int)(unpaid.WaveRewardsHard * playerData.RewardMultiplier);
          break;
        }
    }

    // Persisted after either outcome.
    Account.Instance.SaveSpecials();
  }

  /// <summary>
  /// After a cleared wave, credits the wave reward once more and retweens the bars; a failed run
  /// gains nothing from the video.
  /// </summary>
  protected override void RewardVideoComplete() {
    switch (FailType) {
      case MissionFinishUI.eFailType.Complete: {
          CurrentCurrency.CashText.text = SpecialWeaponShopCurrency.CashText.text = Account.Instance.SoftCurrency.ToString();
          CurrentCurrency.GoldText.text = SpecialWeaponShopCurrency.GoldText.text = Account.Instance.HardCurrency.ToString();

          var softAdd = stats.WaveRewardsSoft + stats.KillRewards;
          var hardAdd = stats.WaveRewardsHard;

          Account.Instance.HardCurrency += hardAdd;
          Account.Instance.SoftCurrency += softAdd;

          // The reward bar counts on from its current value to twice the base amount, e.g. 140
          // becomes 280.
          SetBarStats(MissionRewardBar, 0.2f, softAdd * 2, hardAdd * 2, false, true);
          SetBarStats(TotalBar, Speed, softAdd, hardAdd, false, true);
          PulseEffect(CurrentCurrency, Account.Instance.SoftCurrency, Account.Instance.HardCurrency, Speed * 2f);

          // Disabled so the extra reward can't be claimed twice; OnEnable makes it usable again.
          RewardVideo.Interactable = false;

          AnalyticsManager.CreateEvent("VideoRewards", "Double Reward after Wave");
          break;
        }
      case MissionFinishUI.eFailType.Failed: {
          break;
        }
    }
  }

  // The end screen's Restart: a new run from wave 1.
  public void RestartEndless() {
    EventManager.RestartEndless();
  }

  protected void OnRepairClick() {
    // RepairVideoComplete is passed as the ad's completion callback.
    VideoAdHandler.Instance.ShowRewardVideo(RepairVideoComplete);
  }

  protected void RepairVideoComplete() {
    // Grants one repair special, then disables the button and stops its pulse until the next
    // enable.
    EventManager.SpecialUsed(SpecialType.Repair, 1);

    RepairVideo.Interactable = false;
    RepairPulse.SetActive(false);
  }
}
