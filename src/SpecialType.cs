/// <summary>
/// Kinds of special, with Airstrike as the default value, numbered zero.
/// </summary>
public enum SpecialType
{
    Airstrike,
    Repair,
    Torpedo,
    Missile,
    Flamethrower
}
