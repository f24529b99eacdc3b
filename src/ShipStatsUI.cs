/*
 * Shows one upgrade slot's stats for the ship selected in the garage menu as three animated fill
 * bars and two labels. OnItemChanged moves the stats subscription to the new ship and calls
 * UpdateSlider, which fills the current bar and then calls SetCaptainSlider to add the commander
 * bonus. Account changes rerun only the commander part while the panel is enabled. All bars share
 * a 1.2 full scale, so a value of 1.2 fills a bar completely.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel;
using WelbeVel.UI;

public partial class ShipStatsUI : MonoBehaviour
{
    public WelbeVel.Garage.GarageMenu GarageMenu;
    public UpgradeSlotType SlotType;
    public Button Button;
    public string UpgradeMenu;
    public Image LevelSliderCurrent;
    public Image LevelSliderUpgrade;
    public Image Captain;
    public Text BarValue;
    public Text Level;
    public Gradient FillGradient;
    public float FillDuration;
    public Ease Ease;

    private ShipStats _currentStats;
    private GaragePlayer _oldgaragePlayer;
    private Tween _currentBarTween;
    private Tween _upgradeBarTween;

    public void Awake()
    {
        // Starting at zero makes the first DOFillAmount tween animate up from empty.
        if (LevelSliderCurrent != null)
            LevelSliderCurrent.fillAmount = 0;

        if (LevelSliderUpgrade != null)
            LevelSliderUpgrade.fillAmount = 0;

        if (GarageMenu != null)
            GarageMenu.OnItemChanged += OnItemChanged;

        if (Button != null)
            Button.onClick.AddListener(OnClick);
    }

    protected void OnClick()
    {
        // Only an unlocked ship opens the upgrade menu. Before any item has been shown,
        // _currentStats is null and the click does nothing.
        if(_currentStats != null && _currentStats.Unlocked)
            MenuManager.Instance.OpenMenu(UpgradeMenu);

        Debug.Log($"{nameof(ShipStatsUI)}");
    }

    protected void OnEnable()
    {
        Account.Instance.OnChanged += OnAccountChanged;
        OnAccountChanged();
    }

    protected void OnDisable()
    {
        Account.Instance.OnChanged -= OnAccountChanged;
    }

    public void OnAccountChanged()
    {
        SetCaptainSlider();
    }

    public void SetCurrentLevelSlider(float value)
    {
        // Killing the running tween stops an older animation from still writing fillAmount after a
        // quick switch of ships.
        if (_currentBarTween != null)
        {
            _currentBarTween.Kill();
        }

        // Animate the fill amount over a duration with easing
        _currentBarTween = LevelSliderCurrent.DOFillAmount(value / 1.2f, FillDuration).SetEase(Ease);

        LevelSliderCurrent.color = FillGradient.Evaluate(value / 1.2f);
    }

    public void SetCurrentLevelText(float value)
    {
        var commanderValue = GetcommanderLevel();
        // Converts the 0 to 1.2 scale into percent and adds the commander bonus. For example,
        // value 0.6 with a commander value of 2 (times 5 = 10) gives Round(60 + 10) = 70, then
        // clamped to 0..120.
        var finalValue = Mathf.Clamp(Mathf.Round(value * 100.0f + commanderValue), 0f, 120.00001f);

        if (BarValue != null)
            BarValue.text = finalValue.ToString();
    }

    public void SetUpgradeLevel(float max, float min, int upgradeLevel)
    {
        var shipUpgradeLevel = GetUpgradeLevel(max, min, upgradeLevel);

        if (_upgradeBarTween != null)
        {
            _upgradeBarTween.Kill();
        }

        // Animate the fill amount over a duration with easing
        _upgradeBarTween = LevelSliderUpgrade.DOFillAmount(shipUpgradeLevel / 1.2f, 0.7f).SetDelay(0.2f).SetEase(Ease);
    }

    public void OnItemChanged()
    {
        // Resubscribes only when the selected ship has changed, so the same ship never gets
        // UpdateSlider added twice. The new item is hooked before the old one is released.
        if (_oldgaragePlayer != GarageMenu.CurrentItem)
        {
            GarageMenu.CurrentItem.OnShipStatsChanged += UpdateSlider;

            if (_oldgaragePlayer != null)
                _oldgaragePlayer.OnShipStatsChanged -= UpdateSlider;
        }

        UpdateSlider();

        _oldgaragePlayer = GarageMenu.CurrentItem;
    }

    protected void UpdateSlider()
    {
        var playerShip = GarageMenu.CurrentItem.PlayerShipData;
        _currentStats = GarageMenu.CurrentItem.ShipStats;
        var value = GetUpgradeLevel(playerShip.GetUpgradeLevel(SlotType, true), playerShip.GetUpgradeLevel(SlotType), _currentStats.GetUpgrade(SlotType).Level);

        SetCurrentLevelSlider(value);

        if (Level != null)
            Level.text = "等级<Size=18>" + _currentStats.GetUpgrade(SlotType).Level + "</size>";

        SetCaptainSlider();
    }

    protected float GetUpgradeLevel(float max, float min, float upgradeLevel)
    {
        // Maps upgrade level 0..5 linearly from min to max. upgradeLevel is a float, so 2/5 is
        // 0.4, and with min 0.4 and max 0.9 that gives 0.6. Mathf.Lerp clamps t, so levels above 5
        // stay at max.
        return Mathf.Lerp(min, max, upgradeLevel / 5);
    }

    protected void SetCaptainSlider()
    {
        if (GarageMenu.CurrentItem != null)
        {
            var playerShip = GarageMenu.CurrentItem.PlayerShipData;

            if (playerShip != null)
            {
                var value = GetUpgradeLevel(playerShip.GetUpgradeLevel(SlotType, true), playerShip.GetUpgradeLevel(SlotType), GarageMenu.CurrentItem.ShipStats.GetUpgrade(SlotType).Level);
                var commanderValue = GetcommanderLevel();

                SetCurrentLevelText(value);

                // Stacks the commander percent on top: (0.6 + 10/100) / 1.2 ≈ 0.583.
                if (Captain != null)
                    Captain.DOFillAmount((value + (commanderValue) / 100) / 1.2f, FillDuration).SetEase(Ease);
            }
        }
    }

    protected float GetcommanderLevel()
    {
        var playerShip = GarageMenu.CurrentItem.PlayerShipData;

        if (playerShip != null)
        {
            var commander = Database.Instance.Commanders[Account.Instance.CurrentCommandorIndex];

            if (commander != null)
            {
                return commander.GetCommanderValue(SlotType) * 5;
            }
        }

        return 0;
    }

}
