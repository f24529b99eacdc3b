/*
 * Fires one homing missile at a target per use. Awake fetches the homing-missile shell from the
 * Database and the airstrike damage from EventManager. FireAway marks the weapon as firing, spawns
 * the projectile at the aircraft's position and aims it at the target with that damage. It then
 * starts the inherited reload.
 */
using System.Collections;
using UnityEngine;
using WelbeVel;

/// <inheritdoc />
/// <summary>
/// Target-seeking drops. Uses earlier introduced Homing missiles, but should do instant damage.
/// </summary>
public class HomingMissileDrop : BombDrop
{
    protected override void Awake()
    {
        Bomb = Singleton<Database>.Instance.GetProjectile(ProjectileType.HomingMissile).Shell;
        damage = EventManager.RequestSpecialDamage(SpecialType.Airstrike);
    }

    protected override IEnumerator FireAway(Transform target)
    {
        isFiring = true;
        Attack(target);
        StartCoroutine(Reload());
        yield return null;
    }

    /// <summary>
    /// target must not be null, because its position is read when the projectile is set up.
    /// </summary>
    public virtual void Attack(Transform target)
    {
        var bomb = EventManager.RequestSpawnProjectile(Bomb);
        bomb.transform.position = transform.position;
        HomingAirstrike homing = bomb.GetComponent<HomingAirstrike>();
        homing.SetProjectile(target, target.position, damage, true, null);
    }
}
