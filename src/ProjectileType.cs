/// <summary>
/// Kinds of projectile, with None as the default value, numbered zero.
/// </summary>
public enum ProjectileType
{
    None,
    FlakCannon,
    HomingMissile,
    Flamethrower
}
