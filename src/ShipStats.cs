/*
 * Serializable per-ship record of unlock state and upgrade slots.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ShipStats
{
    public bool Unlocked;
    public List<UpgradeSlotInfo> Upgrades = new List<UpgradeSlotInfo>();


    public UpgradeSlotInfo GetUpgrade(UpgradeSlotType slotType)
    {
        if (Upgrades == null)
            return null;
        // Returns the first slot of that type, or null when none matches.
        return Upgrades.Find(x => x.SlotType == slotType);
    }


}
