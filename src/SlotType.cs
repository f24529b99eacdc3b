/// <summary>
/// Gun slot kinds; GunSlotTypeModifier holds each slot's damage, fire rate and range.
/// </summary>
public enum SlotType
{
    MainGunsA1,
    MainGunsA2,
    SideGunsB,
    SideGunsC,
    SideGunsD,
    JPMainGunsA1,
    JPSideGunsB2,
    JPSideGunsC,
    JPSideGunsD
}
