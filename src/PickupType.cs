/// <summary>
/// Kinds of pickup; GameStats adds up only the Cash and Gold amounts.
/// </summary>
public enum PickupType
{
    Gold,
    Cash,
    Repair,
    Torpedo,
    Airstrike,
    Flamethrower,
    DamageIncrease
}
