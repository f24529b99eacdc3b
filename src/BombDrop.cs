/*
 * Base class for aircraft weapons. Use starts FireAway only when the weapon is neither firing nor
 * reloading. Subclasses override FireAway and start Reload, which clears firing and blocks further
 * use for RechargeTime seconds. The base FireAway does nothing.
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
        yield break;
    }

    protected IEnumerator Reload()
    {
        isFiring = false;
        reloading = true;
        yield return new WaitForSeconds(RechargeTime);
        reloading = false;
    }
}
