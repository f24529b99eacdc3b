/*
 * Base class for aircraft weapons. Use starts FireAway only when the weapon is neither firing nor
 * reloading. FireAway starts Reload, which clears firing and blocks further use for RechargeTime
 * seconds; the base FireAway drops one Bomb from the aircraft at the target with the airstrike
 * damage, and subclasses override it.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// For dropping bombs from an airplane. 
/// Can be extended to do airstrikes or other interesting scripts.
/// </summary>
public partial class BombDrop : MonoBehaviour, IFireLoad
{
    public GameObject Bomb;
    public float RechargeTime;

    protected float damage;
    protected bool isFiring;
    protected bool reloading;

    protected virtual void Awake()
    {
        damage = EventManager.RequestSpecialDamage(SpecialType.Airstrike);
    }

    public bool IsReloading => reloading;

    public bool IsFiring => isFiring;

    /// <summary>
    /// To start the attack
    /// </summary>
    /// <param name="target">Should contain the actual position of where to fire</param>
    public void Use(Transform target)
    {
        if (!isFiring && !IsReloading)
            StartCoroutine(FireAway(target));
    }

    protected virtual IEnumerator FireAway(Transform target)
    {
        isFiring = true;
        StartCoroutine(Reload());
        var bomb = EventManager.RequestSpawnProjectile(Bomb);
        bomb.transform.position = transform.position;
        bomb.GetComponent<Projectile>().SetProjectile(transform, target.position, damage, true);
        yield return null;
    }

    protected IEnumerator Reload()
    {
        isFiring = false;
        reloading = true;
        yield return new WaitForSeconds(RechargeTime);
        reloading = false;
    }
}
