using System;

// How a ship's gun slot differs from its upgrade stats: a damage multiplier, the seconds between
// shots and the range. A slot the ship lists no modifier for gets these defaults.
[Serializable]
public class GunSlotTypeModifier
{
    public SlotType SlotType;
    public float DamageMultiplier = 1f;
    public float FireRate = 1f;
    public float Range = 400f;
}
