/*
 * Weapon controller that turns a fire command into projectiles or direct hits across all attached
 * guns. On Start it fetches the projectile definition for ProjectileType from the Database and
 * caches the shell prefab. It also counts every fire position as a barrel. Attack splits the
 * current damage evenly across those barrels. Guns that pass their fire-rate check either spawn a
 * projectile at each fire position or, when the projectile has no shell, damage the target's
 * Health directly. SetGunValues and IncreaseDamage adjust the numbers Attack uses, and subclasses
 * can replace spawning, layering and the post-fire hook.
 */
using System.Collections.Generic;
using UnityEngine;
using WelbeVel;
using WelbeVel.Audio;

public partial class Fireable : MonoBehaviour
{
    public SlotType SlotType;
    public ProjectileType ProjectileType;
    public bool Controllable;
    public LayerMask FireLayer;
    public AudioClip FireClip;
    public List<Gun> Guns;
    protected Database.Projectile gun;
    protected GameObject shell;
    protected int barrelAmount;
    protected float damage;
    protected float fireRate;
    protected float range;
    protected bool useDamageRadius;
    protected float damageIncrease;

    protected virtual void Start()
    {
        OnMyGunUpdated();
    }

    public void OnMyGunUpdated()
    {
        // A None projectile type leaves the weapon unconfigured, and OnFireCommand refuses to fire
        // in that case.
        if (ProjectileType == ProjectileType.None) return;

        gun = Singleton<Database>.Instance.GetProjectile(ProjectileType);

        if (gun == null) return;

        shell = gun.Shell;

        // barrelAmount is reset before counting, so calling this again after the guns change gives
        // a fresh total instead of adding to the old one.
        barrelAmount = 0;
        for (var i = 0; i < Guns.Count; i++)
        for (var j = 0; j < Guns[i].FirePositions.Length; j++)
            barrelAmount++;
    }

    public void SetGunValues(float d, float f, float r, bool useRadiusDamage)
    {
        damage = d;
        fireRate = f;
        range = r;
        useDamageRadius = useRadiusDamage;
    }

    /// <summary>
    /// The bonus replaces any earlier one rather than adding to it, and ResetDamage clears it to
    /// zero after the given time; an earlier bonus's pending reset is cancelled.
    /// </summary>
    protected void IncreaseDamage(float amount, float time)
    {
        damageIncrease = amount;
        CancelInvoke("ResetDamage");
        Invoke("ResetDamage", time);
    }

    private void ResetDamage()
    {
        damageIncrease = 0;
    }

    protected virtual void OnFireCommand(Vector3 targetPosition, Transform target = null, bool noSpread = false)
    {
        if (ProjectileType == ProjectileType.None) return;

        Attack(targetPosition, target, noSpread);
    }

    public virtual void Attack(Vector3 targetPosition, Transform target = null, bool noSpread = false)
    {
        var fired = false;

        // Damage is per barrel: 30 base damage plus a 6 bonus over 3 barrels gives 12 per
        // projectile, so a full volley still totals 36.
        var dam = (damage + damageIncrease) / barrelAmount;

        for (var i = 0; i < Guns.Count; i++)
        {
            if (!CanAttack(Guns[i])) continue;

            // With a shell prefab, one projectile is spawned per fire position; without one, the
            // hit is resolved instantly on the target.
            if (gun.Shell != null)
            {
                for (var j = 0; j < Guns[i].FirePositions.Length; j++)
                {
                    var go = SpawnProjectile();
                    var projectile = go.GetComponent<Projectile>();
                    projectile.transform.position = Guns[i].FirePositions[j].position;
                    // Unless noSpread is set, the aim point is raised by one unit.
                    var spread = !noSpread ? Vector3.up * 1 : Vector3.zero;

                    projectile.SetProjectile(
                        Guns[i].FirePositions[j],
                        targetPosition + spread,
                        dam,
                        useDamageRadius,
                        OnHitEnemy);

                    fired = true;
                }
            }
            else
            {
                if (target != null)
                {
                    var health = target.GetComponent<Health>();
                    if (health != null)
                        health.Damage(dam);

                    PlaySound(0.2f, Random.Range(0.9f, 1.1f));
                }
            }

            // Fire is called on every gun that passed CanAttack, in both the projectile and the
            // direct-hit branch.
            Guns[i].Fire();
        }

        // fired is set only in the projectile branch, so direct hits play just their quieter sound
        // and never call OnGunFired.
        if (fired)
        {
            OnGunFired();
            PlaySound(1, Random.Range(0.5f, 1.4f));
        }
    }

    protected void OnHitEnemy(Vector3 pos)
    {
    }

    protected virtual bool CanAttack(Gun gun)
    {
        return gun.CanAttack(fireRate);
    }

    private void PlaySound(float volume, float pitch)
    {
        if (FireClip != null) AudioManager.Instance.PlayOneShot(FireClip, volume, SoundType.FX, pitch);
    }

    protected virtual void OnGunFired()
    {
    }

    protected virtual GameObject SpawnProjectile()
    {
        // Projectiles are instantiated 10 units above the weapon and then moved to their fire
        // position by Attack.
        var go = Instantiate(shell, transform.position + Vector3.up * 10f, Quaternion.identity);
        SetLayer(go);

        return go;
    }

    protected virtual void SetLayer(GameObject go)
    {
    }
}
