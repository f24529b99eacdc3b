using UnityEngine;
using System;

[CreateAssetMenu(fileName = "PlayerShipData", menuName = "Warships/PlayerShipData", order = 1)]
[Serializable]
public partial class PlayerShipData : ShipDataObject
{

	public PlayerShipData()
	{
		Locked = true;
		RewardMultiplier = 1f;
	}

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
		GunSlotTypeModifier slotTypeModifier = Array.Find(GunModifiers, a => a.SlotType == slotType);
		if (slotTypeModifier == null)
			return new GunSlotTypeModifier();
		return slotTypeModifier;
	}
	[Serializable]
	public class UpgradeInfo
	{
		
	}

	[Serializable]
	public partial class UpgradeCurrency
	{
		public UpgradeCurrency()
		{
			CurrencyType = CurrencyType.SoftCurrency;
		}
	}
}
