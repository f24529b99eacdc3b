/*
 * End screen for campaign and special missions, and base for the endless version. A Show method
 * stores the mission data, fills episode, mission and difficulty labels, copies kills, pickups and
 * repair cost from the game stats, then calls SetEndScreenResult, which works out the reward,
 * animates staggered bars with DOTween, credits and saves the account, and pauses time. The reward
 * video's completion grants flat gold after a loss or doubles the mission reward after a win.
 * Every tween started goes into a pool so KillAllTweens can stop them together.
 */
using System;
using Cryptography;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Ads;
using WelbeVel.Analytics;
using I2.Loc;
using DG.Tweening;

public partial class MissionFinishUI : MonoBehaviour {
  [Serializable]
  public partial class StatsBar {
    public Text CashText;
    public Text GoldText;
    public Transform CashObject;
    public Transform GoldObject;
    public CanvasGroup CanvasGroup;
    /// <summary>
    /// Count values the tweens start from and write back; they persist, so a later tween on the
    /// same bar starts where the previous one stopped.
    /// </summary>
    public float CurrentCashCount;
    public float CurrentGoldCount;
  }

  [Serializable]
  public partial class DifficultyInfo {
    public string Difficulty;
    /// <summary>
    /// When empty, Difficulty is shown as written; otherwise this key is looked up through the
    /// localization.
    /// </summary>
    public string LocalisedID;
    public Color Color;
  }

  public enum eFailType {
    Complete,
    Failed
  }

  /// <summary>
  /// Chooses the branch in SetEndScreenResult and RewardVideoComplete, so it must be set before a
  /// Show method runs.
  /// </summary>
  public eFailType FailType;
  /// <summary>
  /// Duration of every count tween and the unit by which bar start times are staggered.
  /// </summary>
  public float Speed;
  /// <summary>
  /// Flat hard currency given for watching the video after a loss.
  /// </summary>
  public int GoldReward = 2;
  public WelbeVel.UI.UIButton RewardVideo;
  public Text CurrentEpisodeText;
  public Text CurrentMissionText;
  public Text DifficultyText;
  /// <summary>
  /// Indexed directly by the difficulty value, so it needs an entry for each value the scene loader
  /// can report, including 0.
  /// </summary>
  public DifficultyInfo[] Difficultys;
  public StatsBar CurrentCurrency;
  public StatsBar MissionRewardBar;
  public StatsBar GoldenShipBonus;
  public StatsBar UnitsDestroyedBar;
  public StatsBar ItemDropsBar;
  public StatsBar RepairBar;
  public StatsBar TotalBar;

  /// <summary>
  /// One of the two data fields is used: SetEndScreenResult takes the regular mission when
  /// _missionData is non-null, else the special one.
  /// </summary>
  protected Mission.MissionData _missionData;
  protected SpecialMission.MissionData _specialMissionData;
  /// <summary>
  /// Filled when the result is computed and reused by RewardVideoComplete to double it.
  /// </summary>
  protected Mission.MissionReward _missionReward;
  protected SpecialMission.MissionReward _specialMissionReward;
  protected int _unitsDestroyed;
  protected int _itemDropsMoney;
  protected int _itemDropsGold;
  protected int _repairCost;
  /// <summary>
  /// Ship bonus kept from the result so the doubled total can include it again.
  /// </summary>
  protected int softBonus;
  protected int hardBonus;
  /// <summary>
  /// Holds every tween started here so KillAllTweens can stop them all.
  /// </summary>
  protected System.Collections.Generic.List<Tween> _tweenPool = new System.Collections.Generic.List<Tween>();

  protected void Awake() {
    if (RewardVideo != null) {
      // Subscribed once for the object's lifetime; the button itself is re-enabled by each Show
      // call.
      RewardVideo.onClick.AddListener(OnClick);
    }
  }

  // The finish screen paused the game; time runs again once it goes, with its scene.
  protected void OnDisable() {
    Time.timeScale = 1f;
  }

  public void ShowMissionFinishScreen(Mission.MissionData missionData) {
    if (RewardVideo != null)
      RewardVideo.Interactable = true;
    _missionData = missionData;
    if (CurrentEpisodeText != null) {
      CurrentEpisodeText.text = LoadInScenes.Instance.CurrentCampaign.ToString();
    }

    if (CurrentMissionText != null) {
      CurrentMissionText.text = LoadInScenes.Instance.CurrentMission.ToString();
    }


    int difficulty;
    if (LoadInScenes.Instance != null) {
      // Falls back to the first difficulty when no scene loader exists.
      difficulty = LoadInScenes.Instance.Difficulty;
    } else {
      difficulty = 0;
    }

    // Label and color both come from the same difficulty entry.
    DifficultyText.text = string.IsNullOrEmpty(Difficultys[difficulty].LocalisedID) ?
                          Difficultys[difficulty].Difficulty : ScriptLocalization.Get(Difficultys[difficulty].LocalisedID);

    DifficultyText.color = Difficultys[difficulty].Color;



    // These must be copied before SetEndScreenResult, which reads them.
    _unitsDestroyed = GameStats.Instance.UnitsDestroyed;
    _itemDropsMoney = Mathf.RoundToInt(GameStats.Instance.TotalPickedUpCash);
    _itemDropsGold = Mathf.RoundToInt(GameStats.Instance.TotalPickedUpGold);
    _repairCost = GameStats.Instance.DamageCost;

    SetEndScreenResult();

    // Pauses gameplay; the count and fade tweens ignore time scale, so the screen still animates.
    Time.timeScale = 0f;
  }

  public void ShowSpecialMissionFinishScreen(SpecialMission.MissionData missionData) {
    if (RewardVideo != null)
      RewardVideo.Interactable = true;
    _specialMissionData = missionData;
    if (CurrentEpisodeText != null) {
      CurrentEpisodeText.text = LoadInScenes.Instance.CurrentCampaign.ToString();
    }

    if (CurrentMissionText != null) {
      CurrentMissionText.text = LoadInScenes.Instance.CurrentSpecialMission.ToString();
    }


    int difficulty;
    if (LoadInScenes.Instance != null) {
      difficulty = LoadInScenes.Instance.Difficulty;
    } else {
      difficulty = 0;
    }

    DifficultyText.text = string.IsNullOrEmpty(Difficultys[difficulty].LocalisedID) ?
                          Difficultys[difficulty].Difficulty : ScriptLocalization.Get(Difficultys[difficulty].LocalisedID);

    DifficultyText.color = Difficultys[difficulty].Color;



    // Same stat snapshot as for a regular mission.
    _unitsDestroyed = GameStats.Instance.UnitsDestroyed;
    _itemDropsMoney = Mathf.RoundToInt(GameStats.Instance.TotalPickedUpCash);
    _itemDropsGold = Mathf.RoundToInt(GameStats.Instance.TotalPickedUpGold);
    _repairCost = GameStats.Instance.DamageCost;

    SetEndScreenResult();

    Time.timeScale = 0f;
  }

  /// <summary>
  /// Computes and shows the reward, credits the account, then saves; the endless screen overrides
  /// this with wave-based amounts.
  /// </summary>
  protected virtual void SetEndScreenResult() {
    int soft = 0;
    int hard = 0;

    int difficulty;
    if (LoadInScenes.Instance != null) {
      difficulty = LoadInScenes.Instance.Difficulty;
    } else {
      difficulty = 0;
    }


    switch (FailType) {
      case MissionFinishUI.eFailType.Complete: {
          int missionReward = 0;
          int missionRewardHard = 0;
          // The reward depends on the difficulty index and on which mission kind was shown.
          if (_missionData != null) {
            _missionReward = _missionData.GetDifficultyReward(difficulty);
            missionReward = _missionReward.SoftCurrencyReward;
            missionRewardHard = _missionReward.HardCurrencyReward;
          } else {
            _specialMissionReward = _specialMissionData.GetDifficultyReward(difficulty);
            missionReward = _specialMissionReward.SoftCurrencyReward;
            missionRewardHard = _specialMissionReward.HardCurrencyReward;
          }

          // Daily missions double the soft reward only (100 becomes 200) and record completion for
          // daily slots 1 and 2; other slot numbers store nothing.
          if (LoadInScenes.Instance.isDailyMission) {
            missionReward = missionReward * 2;

            if (LoadInScenes.Instance.dailyMissionNumber == 1) {

              SecurePlayerPrefs.SetInt("dailyMission1Completed", 1);

            } else if (LoadInScenes.Instance.dailyMissionNumber == 2) {


              SecurePlayerPrefs.SetInt("dailyMission2Completed", 1);

            }


          } else if (LevelManager.IsLevelCompleted() && !LevelManager.Instance.DidJustComplete()) {
            // Replaying a completed level pays nothing after a skip, otherwise half the soft
            // reward by integer division (75 becomes 37); hard is zero either way.
            if (MissionEvents.Skipped) {
              MissionEvents.Skipped = false;
              missionReward = 0;
            } else {
              missionReward = missionReward / 2;
            }


            missionRewardHard = 0;
          }
          // Cleared on every path so a skip never carries into a later result.
          MissionEvents.Skipped = false;

          CurrentCurrency.CashText.text = Account.Instance.SoftCurrency.ToString();
          CurrentCurrency.GoldText.text = Account.Instance.HardCurrency.ToString();

          PlayerShipData playerData = Database.Instance.GetTankData(Account.Instance.CurrentShipIndex);

          // With a reward of 100 and multiplier 1.25 the bonus is (int)(125 - 100) = 25.
          softBonus = (int)((missionReward * playerData.RewardMultiplier) - missionReward);
          hardBonus = (int)((missionRewardHard * playerData.RewardMultiplier) - missionRewardHard);

          SetBarStats(MissionRewardBar, 0f, missionReward, missionRewardHard, false, true);
          SetBarStats(GoldenShipBonus, Speed, softBonus, hardBonus, false, true);
          SetBarStats(UnitsDestroyedBar, Speed * 2, _unitsDestroyed, 0f, false, true);
          SetBarStats(ItemDropsBar, Speed * 3, _itemDropsMoney, _itemDropsGold, false, true);
          SetBarStats(RepairBar, Speed * 4, _repairCost, 0, true, true);

          // Example: reward 100, bonus 25, drops 30, repair 40, kills 10 gives 125; repair is
          // subtracted, so soft can be negative.
          soft = missionReward + softBonus + _itemDropsMoney - _repairCost + _unitsDestroyed;
          hard = missionRewardHard + hardBonus + _itemDropsGold;

          SetBarStats(TotalBar, Speed * 5, soft, hard, false, true);
          // Stores the pre-credit balance as the pulse baseline, so PulseEffect sees a change and
          // shows the old value first.
          CurrentCurrency.CurrentCashCount = Account.Instance.SoftCurrency;
          CurrentCurrency.CurrentGoldCount = Account.Instance.HardCurrency;

          Account.Instance.HardCurrency += hard;
          Account.Instance.SoftCurrency += soft;

          // The pulse waits five Speeds, the same delay as the total bar.
          PulseEffect(CurrentCurrency, Account.Instance.SoftCurrency, Account.Instance.HardCurrency, Speed * 5f);
          break;
        }
      case MissionFinishUI.eFailType.Failed: {
          // A failed mission pays no mission reward or ship bonus: bars at 0, Speed and twice
          // Speed, total at three Speeds.
          SetBarStats(UnitsDestroyedBar, 0f, _unitsDestroyed, 0f, false, true);
          SetBarStats(ItemDropsBar, Speed, _itemDropsMoney, _itemDropsGold, false, true);
          SetBarStats(RepairBar, Speed * 2, _repairCost, 0, true, true);

          // Can go below zero: drops 20, repair 50 and kills 10 give -20, which lowers the
          // balance.
          soft = _itemDropsMoney - _repairCost + _unitsDestroyed;
          hard = _itemDropsGold;

          SetBarStats(TotalBar, Speed * 3, soft, hard, false, true);
          CurrentCurrency.CurrentCashCount = Account.Instance.SoftCurrency;
          CurrentCurrency.CurrentGoldCount = Account.Instance.HardCurrency;

          CurrentCurrency.CashText.text = Account.Instance.SoftCurrency.ToString();
          CurrentCurrency.GoldText.text = Account.Instance.HardCurrency.ToString();

          Account.Instance.HardCurrency += hard;
          Account.Instance.SoftCurrency += soft;

          PulseEffect(CurrentCurrency, Account.Instance.SoftCurrency, Account.Instance.HardCurrency, Speed * 4f);
          break;
        }
    }

    // Saved after both outcomes.
    Account.Instance.SaveSpecials();
  }

  private bool isReplay(int curMission) {
    return true;
  }

  /// <summary>
  /// Tweens each present text from the bar's stored count to the target over Speed seconds after
  /// the delay; invert prefixes the cash text with "- " for costs, while gold always shows "+ ".
  /// SetUpdate(true) keeps the tweens running while time is paused, and fade restarts the group at
  /// alpha 0 and fades it in over half a second with the same delay.
  /// </summary>
  protected void SetBarStats(StatsBar statsBar, float delay, float cash = 0f, float gold = 0f, bool invert = false, bool fade = true) {
    if (statsBar.CashText != null) {
      Tween tween = DOVirtual.Float(statsBar.CurrentCashCount, cash, Speed,
        (value) => {
          statsBar.CurrentCashCount = value;
          // The text is rounded while the stored count keeps the fractional tween value.
          statsBar.CashText.text = (invert ? "- " : "+ ") + Mathf.Round(value);
        }).SetUpdate(true).SetDelay(delay);
      _tweenPool.Add(tween);
    }
    if (statsBar.GoldText != null) {
      var tween = DOVirtual.Float(statsBar.CurrentGoldCount, gold, Speed,
        (value) => {
          statsBar.CurrentGoldCount = value;
          statsBar.GoldText.text = "+ " + Mathf.Round(value);
        }).SetUpdate(true).SetDelay(delay);

      _tweenPool.Add(tween);
    }

    if (statsBar.CanvasGroup != null) {
      if (fade) {
        statsBar.CanvasGroup.alpha = 0f;
        statsBar.CanvasGroup.DOFade(1f, 0.5f).SetDelay(delay).SetUpdate(true);
      }
    }
  }

  /// <summary>
  /// Runs only for values that differ from the stored count: the text first shows the old count,
  /// and when the delayed punch starts it switches to the new value.
  /// </summary>
  protected void PulseEffect(StatsBar statsBar, int newCashCurrency, int newGoldCurrency, float delay) {
    if (statsBar.CashObject != null && newCashCurrency != statsBar.CurrentCashCount) {
      if (statsBar.CashText != null) {
        statsBar.CashText.text = statsBar.CurrentCashCount.ToString();
      }

      // Punch of 0.4 in each axis for 0.6 seconds with 5 vibrations, independent of time scale.
      var tween = statsBar.CashObject.DOPunchScale(new Vector3(0.4f, 0.4f, 0.4f), 0.6f, 5, 1f).SetDelay(delay).SetUpdate(true)
      .OnStart(() => {
        if (statsBar.CashText != null) {
          statsBar.CashText.text = newCashCurrency.ToString();
        }
      });

      _tweenPool.Add(tween);
    }

    if (statsBar.GoldObject != null && newGoldCurrency != statsBar.CurrentGoldCount) {
      if (statsBar.GoldText != null) {
        statsBar.GoldText.text = statsBar.CurrentGoldCount.ToString();
      }

      var tween = statsBar.GoldObject.DOPunchScale(new Vector3(0.4f, 0.4f, 0.4f), 0.6f, 5, 1f).SetDelay(delay).SetUpdate(true)
      .OnStart(() => {
        if (statsBar.GoldText != null) {
          statsBar.GoldText.text = newGoldCurrency.ToString();
        }
      });

      // Pooled like the count tweens so KillAllTweens also stops the pulse.
      _tweenPool.Add(tween);
    }
  }

  protected void OnClick() {
    VideoAdHandler.Instance.ShowRewardVideo(RewardVideoComplete);
  }

  /// <summary>
  /// Null entries are skipped; clearing the list stops later calls from killing the same tweens
  /// again.
  /// </summary>
  public void KillAllTweens() {
    foreach (Tween tween in _tweenPool) {
      if (tween != null)
        tween.Kill();
    }

    _tweenPool.Clear();
  }

  /// <summary>
  /// Applies the reward video: flat gold after a loss, a doubled mission reward after a win.
  /// </summary>
  protected virtual void RewardVideoComplete() {
    switch (FailType) {
      case eFailType.Failed: {
          // GoldReward is added once and pulsed after 0.2 seconds.
          Account.Instance.HardCurrency += GoldReward;

          PulseEffect(CurrentCurrency, Account.Instance.SoftCurrency, Account.Instance.HardCurrency, 0.2f);

          AnalyticsManager.CreateEvent("VideoRewards", "2 Gold after Loss");
          break;
        }
      case eFailType.Complete: {
          // Pre-bonus balance becomes the pulse baseline, as in SetEndScreenResult.
          CurrentCurrency.CurrentCashCount = Account.Instance.SoftCurrency;
          CurrentCurrency.CurrentGoldCount = Account.Instance.HardCurrency;

          int missionReward;
          int missionHardReward;

          // _missionReward is non-null only when a regular mission's result was computed;
          // otherwise the special reward is used.
          if (_missionReward != null) {
            missionReward = _missionReward.SoftCurrencyReward;
            missionHardReward = _missionReward.HardCurrencyReward;
          } else {
            missionReward = _specialMissionReward.SoftCurrencyReward;
            missionHardReward = _specialMissionReward.HardCurrencyReward;
          }

          // Replays pay half the soft amount and no hard, as in the result; the skip check is not
          // repeated here.
          if (LevelManager.IsLevelCompleted() && !LevelManager.Instance.DidJustComplete()) {
            missionReward = missionReward / 2;
            missionHardReward = 0;
          }

          Account.Instance.HardCurrency += missionHardReward;
          Account.Instance.SoftCurrency += missionReward;

          // The reward bar counts on to twice the base amount, e.g. 100 becomes 200.
          SetBarStats(MissionRewardBar, 0.2f, missionReward * 2, missionHardReward * 2, false, true);

          // Total recomputed with the doubled reward: 200 + 25 + 30 - 40 + 10 = 225 using the
          // earlier example.
          int soft = (missionReward * 2) + softBonus + _itemDropsMoney - _repairCost + _unitsDestroyed;
          int hard = (missionHardReward * 2) + hardBonus + _itemDropsGold;

          SetBarStats(TotalBar, Speed, soft, hard, false, true);
          PulseEffect(CurrentCurrency, Account.Instance.SoftCurrency, Account.Instance.HardCurrency, Speed * 2);

          // Disabled so the bonus can't be claimed twice; the Show methods make it usable again.
          RewardVideo.Interactable = false;

          AnalyticsManager.CreateEvent("VideoRewards", "Double Reward after Win");
          break;
        }
    }
  }
}
