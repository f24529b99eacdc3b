/*
 * An asset for a player tank. It holds lock and reward flags, currency amounts, a reward
 * multiplier, a minimum and maximum stat per upgrade slot, per-slot gun modifiers, upgrade costs
 * and the shop camera. PlayerShip interpolates between the two values from GetUpgradeLevel by the
 * slot's upgrade level.
 */
using UnityEngine;
using System;

[CreateAssetMenu(fileName = "PlayerShipData", menuName = "Warships/PlayerShipData", order = 1)]
[Serializable]
public partial class PlayerShipData : ShipDataObject
{
	public bool Locked;
	public bool IAPOnly;
	public bool DailyRewards;
	public string DailyRewardText;
	public int SoftCurrency;
	public int HardCurrency;
	public float RewardMultiplier;
	public float PrimaryGunLvlMin;
	public float PrimaryGunLvlMax;
	public float AutomaticGunLvlMin;
	public float AutomaticGunLvlMax;
	public float ArmorLvlMin;
	public float ArmorLvlMax;
	public float SpeedLvlMin;
	public float SpeedLvlMax;
	public GunSlotTypeModifier[] GunModifiers;
	public UpgradeInfo[] UpgradeItems;
	public CameraSetting ShopCameraSettings;

	/// <summary>
	/// New assets start locked with a reward multiplier of 1.
	/// </summary>
	public PlayerShipData()
	{
		Locked = true;
		RewardMultiplier = 1f;
	}

	/// <summary>
	/// getMax picks the maximum, otherwise the minimum. Any slot not matched returns 0 for both, so
	/// interpolation there also gives 0.
	/// </summary>
	public float GetUpgradeLevel(UpgradeSlotType slot, bool getMax = false)
	{
		switch (slot)
		{
		case UpgradeSlotType.PrimairyGun:
			return getMax ? PrimaryGunLvlMax : PrimaryGunLvlMin;
			
		case UpgradeSlotType.SecondaryGun:
			return getMax ?  AutomaticGunLvlMax : AutomaticGunLvlMin;

		case UpgradeSlotType.Armor:
			return getMax ? ArmorLvlMax : ArmorLvlMin;
			
		case UpgradeSlotType.Speed:
			return getMax ? SpeedLvlMax : SpeedLvlMin;

		}
		return 0;
	}
	public GunSlotTypeModifier GetGunModifiers(SlotType slotType)
	{
		// Array.Find yields null when no entry has this slot type, and a fresh default modifier is
		// returned instead.
		GunSlotTypeModifier slotTypeModifier = Array.Find(GunModifiers, a => a.SlotType == slotType);
		if (slotTypeModifier == null)
			return new GunSlotTypeModifier();
		return slotTypeModifier;
	}
	[Serializable]
	public class UpgradeInfo
	{
		public UpgradeSlotType UpgradeSlot;
		public UpgradeCurrency[] UpgradeCurrencys;
	}

	[Serializable]
	public partial class UpgradeCurrency
	{
		public int Currency;
		public CurrencyType CurrencyType;

		public UpgradeCurrency()
		{
			// Costs default to soft currency.
			CurrencyType = CurrencyType.SoftCurrency;
		}
	}
}
