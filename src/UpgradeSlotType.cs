/// <summary>
/// Upgradable ship parts; UpgradeSlotInfo pairs one part with its level.
/// </summary>
public enum UpgradeSlotType
{
    PrimairyGun,
    SecondaryGun,
    Armor,
    Speed
}
