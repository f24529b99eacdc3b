/*
 * Drives one upgrade slot row in the garage: level bars, price button and a stat preview for the
 * slot matching SlotType. OnItemChanged is the hub: garage item changes, toggle-group selection
 * and successful purchases all lead back to it. While this row's toggle is selected, it previews
 * the next level on the ship and in ShipStatsUI. When the toggle is deselected or the row is
 * disabled, it restores the real level. OnClick spends currency through the Account singleton,
 * raises the slot level and saves the item.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using I2.Loc;
using WelbeVel;

public partial class UpgradeItemUI : MonoBehaviour
{
	public WelbeVel.Garage.GarageMenu GarageMenu;
	public ShipStatsUI ShipStatsUI;
	public WelbeVel.UI.UIToggleGroup UIToggleGroup;
	public int ToggleGroupIndex;
	public UpgradeSlotType SlotType;
	public WelbeVel.UI.UIButton UpradeButton;
	public GameObject GoldIcon;
	public GameObject MoneyIcon;
	public Image[] UpgradeBarImages;
	public Text[] UpgradeText;
	public Color UnlockedColor;
	public Color LockedColor;

	/// <summary>
	/// Cached upgrade entry of the current item for SlotType. OnClick changes its Level directly.
	/// </summary>
	private UpgradeSlotInfo _currentSlotInfo;
	/// <summary>
	/// True while a next-level preview is applied, so deselecting or disabling knows it has to
	/// restore the real level.
	/// </summary>
	private bool _wasSelected;

	protected void Awake()
	{
		if (UpradeButton != null)
			UpradeButton.onClick.AddListener(OnClick);
	}

	protected void Start()
	{
		if (GarageMenu != null)
			OnItemChanged();
	}

	protected void OnEnable()
	{
		if (GarageMenu != null)
			GarageMenu.OnItemChanged += OnItemChanged;
		if (UIToggleGroup != null)
			UIToggleGroup.OnSelected += OnToggleSelected;
		OnItemChanged();
	}

	protected void OnDisable()
	{
		if (GarageMenu != null)
			GarageMenu.OnItemChanged -= OnItemChanged;
		if (UIToggleGroup != null)			
			UIToggleGroup.OnSelected -= OnToggleSelected;
		// Restores the ship to its saved level and clears the stat preview, so a preview does not
		// outlive the hidden row.
		if (_wasSelected && _currentSlotInfo != null)
		{
			GarageMenu.CurrentItem.CreateNewSet(SlotType, _currentSlotInfo.Level, false);
			ShipStatsUI.SetUpgradeLevel(0, 0, 0);
			_wasSelected = false;
		}
	}

	protected void OnDestroy()
	{
		if (GarageMenu != null)
			GarageMenu.OnItemChanged -= OnItemChanged;		
	}

	private void OnToggleSelected(int index)
	{
		OnItemChanged();
	}

	protected void OnItemChanged()
	{
		if (GarageMenu == null || GarageMenu.CurrentItem == null) return;

		// Assumes the item has an entry for SlotType; the following lines read its Level with no
		// null check.
		_currentSlotInfo = GarageMenu.CurrentItem.ShipStats.Upgrades.Find(x => x.SlotType == SlotType);
		SetUILevel(_currentSlotInfo.Level, UIToggleGroup.SelectedIndex == ToggleGroupIndex);

		PlayerShipData playerShipData = GarageMenu.CurrentItem.PlayerShipData;
		PlayerShipData.UpgradeInfo upgradeInfo = Array.Find(playerShipData.UpgradeItems, x => x.UpgradeSlot == SlotType);

		if (upgradeInfo != null)
			SetButtonInfomation(upgradeInfo, _currentSlotInfo.Level);

		// Preview
		if (UIToggleGroup.SelectedIndex == ToggleGroupIndex)
		{
			// The preview level is capped at 5. For example, level 4 previews 5, and level 5 still
			// previews 5.
			ShipStatsUI.SetUpgradeLevel(playerShipData.GetUpgradeLevel(SlotType, true), playerShipData.GetUpgradeLevel(SlotType, false), Mathf.Clamp(_currentSlotInfo.Level + 1, 0, 5));
			GarageMenu.CurrentItem.CreateNewSet(SlotType, _currentSlotInfo.Level + 1, true);
			_wasSelected = true;
		}
		else if (_wasSelected)
		{
			GarageMenu.CurrentItem.CreateNewSet(SlotType, _currentSlotInfo.Level, false);
			ShipStatsUI.SetUpgradeLevel(0, 0, 0);
			_wasSelected = false;
		}
	}

	protected void OnClick()
	{
		PlayerShipData.UpgradeCurrency currency = GetUpgradeInfo();
		if (Singleton<Account>.Instance.PurchaseItem(currency.Currency, currency.CurrencyType))
		{
			// Level is raised only after PurchaseItem reports success. Save stores the new level,
			// and OnItemChanged refreshes the bars, the price and the preview.
			_currentSlotInfo.Level += 1;
			GarageMenu.CurrentItem.Save();
			OnItemChanged();
			Debug.Log("UpgradeItemUI");
		}
	}

	protected PlayerShipData.UpgradeCurrency GetUpgradeInfo()
	{
		UpgradeSlotInfo info = GarageMenu.CurrentItem.ShipStats.Upgrades.Find(x => x.SlotType == SlotType);
		PlayerShipData.UpgradeInfo upgradeInfo = Array.Find(GarageMenu.CurrentItem.PlayerShipData.UpgradeItems, x => x.UpgradeSlot == SlotType);

		// The expression gives back the level itself, rounded. For example, level 2 with 6 price
		// entries gives 2 / 5 * 5 = 2. The clamp below then keeps the index inside the array, so
		// level 7 with 6 entries uses index 5.
		int iLevel = Mathf.RoundToInt(info.Level / (upgradeInfo.UpgradeCurrencys.Length - 1f) * (upgradeInfo.UpgradeCurrencys.Length - 1));
		iLevel = Mathf.Clamp(iLevel, 0, upgradeInfo.UpgradeCurrencys.Length - 1);

		if (upgradeInfo.UpgradeCurrencys.Length == 0)
			return null;

		return upgradeInfo.UpgradeCurrencys[iLevel];
	}

	protected void SetButtonInfomation(PlayerShipData.UpgradeInfo upgradeInfo, int level)
	{
		// Level 5 is treated as fully upgraded: the button shows the localized "full" label and
		// both currency icons are hidden.
		if (level == 5)
		{
			if(UpradeButton != null)
				UpradeButton.Text.text = ScriptLocalization.Get("Upgrade Menu/Full Label");

			if(GoldIcon != null)
				GoldIcon.SetActive(false);

			if(MoneyIcon != null)
				MoneyIcon.SetActive(false);
		}
		else
		{
			int iLevel = Mathf.RoundToInt(level / (upgradeInfo.UpgradeCurrencys.Length - 1f) * (upgradeInfo.UpgradeCurrencys.Length - 1));
			iLevel = Mathf.Clamp(iLevel, 0, upgradeInfo.UpgradeCurrencys.Length - 1);

			if (upgradeInfo.UpgradeCurrencys.Length == 0)
				return;

			PlayerShipData.UpgradeCurrency currency = upgradeInfo.UpgradeCurrencys[iLevel];

			if(UpradeButton != null)
				UpradeButton.Text.text = currency.Currency.ToString();

			// Only the icon matching the price's currency type is shown.
			if(GoldIcon != null)
				GoldIcon.SetActive(currency.CurrencyType == CurrencyType.HardCurrency);

			if(MoneyIcon != null)
				MoneyIcon.SetActive(currency.CurrencyType == CurrencyType.SoftCurrency);
		}
	}

	public void SetUILevel(int level, bool active)
	{
		// With active set, bars 0 to level are shown and the bar at level gets LockedColor as the
		// next step. For level 2, bars 0 and 1 are unlocked, bar 2 is locked, and the rest are
		// hidden. Without active, only bars 0 and 1 show, both unlocked.
		for (int i = 0; i < UpgradeBarImages.Length; i++)
		{
			if (active)
			{
				UpgradeBarImages[i].gameObject.SetActive(i <= level);
				UpgradeBarImages[i].color = i != level ? UnlockedColor : LockedColor;
			}
			else
			{
				UpgradeBarImages[i].gameObject.SetActive(i < level);
				UpgradeBarImages[i].color = UnlockedColor;
			}
		}

		for (int i = 0; i < UpgradeText.Length; i++)
		{
			// Only the text at the current level index is shown, and only while the row is
			// selected.
			if (active)
				UpgradeText[i].gameObject.SetActive(i == level);
			else
				UpgradeText[i].gameObject.SetActive(false);
		}

		// Upgrading is disabled once the level equals the number of bars.
		if (UpradeButton != null)
			UpradeButton.Interactable = !(level == UpgradeBarImages.Length);
	}
}
