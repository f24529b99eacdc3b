/*
 * One upgrade slot of a ship's saved stats: which slot and its level.
 */
using System;

[Serializable]
public class UpgradeSlotInfo
{
    public UpgradeSlotType SlotType;
    public int Level;
}
