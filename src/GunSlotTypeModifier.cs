using System;

[Serializable]
public class GunSlotTypeModifier
{
    public SlotType SlotType;
}
