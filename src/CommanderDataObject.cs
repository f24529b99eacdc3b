/*
 * A Commander asset that holds one value per upgrade slot. GetCommanderValue maps the primary gun,
 * secondary gun, armor and speed slots to their fields and returns 0 for any other slot.
 */
using UnityEngine;
using System;

[Serializable]
[CreateAssetMenu(fileName = "Commander", menuName = "Warships/Commander", order = 1)]
public partial class CommanderDataObject : ScriptableObject
{
	public float PrimaryGun;
	public float AutomaticGun;
	public float Armor;
	public float Speed;

	public float GetCommanderValue(UpgradeSlotType upgradeSlot)
	{
		switch (upgradeSlot)
		{
		case UpgradeSlotType.PrimairyGun:
			return PrimaryGun;
		// The SecondaryGun slot reads the AutomaticGun field.
		case UpgradeSlotType.SecondaryGun:
			return AutomaticGun;
		case UpgradeSlotType.Armor:
			return Armor;
		case UpgradeSlotType.Speed:
			return Speed;
		}

		return 0;
	}
}
