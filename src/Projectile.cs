/*
 * Base projectile behaviour. Once spawned it carries damage to whatever it collides with and then
 * removes itself. SetProjectile stores the damage, the firing ship's root, whether area damage
 * applies, and an optional hit callback, and sends the shell flying at its target. On collision,
 * the code finds a Health on the hit object, its root or a parent. It applies damage, records the
 * attacker, plays hit or destroy effects and sound, and optionally damages everything else in
 * DamageRadius. It always despawns afterward. A timed SelfDestruct started on enable removes
 * projectiles that never hit anything.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using WelbeVel;
using WelbeVel.Audio;

public partial class Projectile : MonoBehaviour
{
    public GameObject HitFX;
    public GameObject DestroyFX;
    public AudioClip HitClip;
    public AudioClip DestroyClip;
    public float DamageRadius;
    public float AddExplosionForce;
    public float ExplosionRadius;
    public bool UseDamageRadius;
    [SerializeField] protected float selfDestructTime = 5;
    [SerializeField] protected float speed = 150;
    protected float damage;
    protected Transform shipOrigin;
    protected Action<Vector3> onHitEnemyCallback;

    protected virtual void Awake()
    {
    }

    protected virtual void OnEnable()
    {
        // Any timer left from an earlier use is cancelled before the new lifetime is scheduled, so
        // a reused projectile gets exactly one self-destruct countdown.
        CancelInvoke();
        Invoke("SelfDestruct", selfDestructTime);
    }

    public virtual void SetProjectile(Transform start, Vector3 target, float dam, bool useDamageRadius,
        Action<Vector3> callback = null)
    {
        damage = dam;
        // The root of the firing transform is stored so that a damaged Health can record which
        // ship hit it.
        shipOrigin = start.root;
        UseDamageRadius = useDamageRadius;
        onHitEnemyCallback = callback;

        // The shell flies straight from where it was fired towards the target at its speed.
        transform.LookAt(target);
        GetComponent<Rigidbody>().velocity = transform.forward * speed;
    }

    protected virtual void OnCollisionEnter(Collision collision)
    {
        // Health is looked up on the collided object first, then its root, then any parent, so
        // hits on child colliders still count.
        var health = collision.gameObject.GetComponent<Health>();

        if (health == null)
            health = collision.transform.root.GetComponent<Health>();

        if (health == null) health = collision.transform.GetComponentInParent<Health>();

        if (health != null)
        {
            health.TakeDamage(damage);
            health.lastAttacker = shipOrigin;

            // The callback receives the first contact point of the collision.
            if (onHitEnemyCallback != null) onHitEnemyCallback(collision.contacts[0].point);

            if (HitFX != null)
            {
                PlayFX(HitFX);
                AudioManager.Instance.PlayOneShot(HitClip, 0.1f, SoundType.FX, 1f);
            }
        }
        else
        {
            if (DestroyFX != null)
            {
                PlayFX(DestroyFX);
                AudioManager.Instance.PlayOneShot(DestroyClip, 0.5f, SoundType.FX, 1);
            }
        }

        // Explosion force is applied only to rigidbodies on objects tagged Player.
        if (collision.rigidbody != null && collision.gameObject.tag == "Player")
            collision.rigidbody.AddExplosionForce(AddExplosionForce, collision.contacts[0].point, ExplosionRadius);

        // The directly hit Health is passed in so the radial pass skips it and does not damage it
        // twice.
        if (UseDamageRadius) RadialDamage(health);

        SelfDestruct();
    }

    protected void RadialDamage(Health healthHitObj)
    {
        // The blast reaches the layers this projectile's layer collides with.
        var layers = 0;
        for (var i = 0; i < 32; i++) if (!Physics.GetIgnoreLayerCollision(gameObject.layer, i)) layers |= 1 << i;
        var hitColliders = Physics.OverlapSphere(transform.position, DamageRadius, layers);
        var healthList = new List<Health>();
        // The list starts with the directly hit Health, and every damaged Health is appended to
        // it, so each Health takes radial damage at most once even when several of its colliders
        // overlap.
        healthList.Add(healthHitObj);

        for (var i = 0; i < hitColliders.Length; i++)
        {
            var health = hitColliders[i].transform.GetComponentInParent<Health>();

            if (health == null || healthList.Contains(health)) continue;

            health.TakeDamage(damage);
            healthList.Add(health);
        }
    }


    protected virtual void PlayFX(GameObject fx)
    {
        var effect = EventManager.RequestSpawnProjectile(fx);
        effect.transform.position = transform.position;
    }

    /// <summary>
    /// The pending timer is cancelled first so that a projectile already despawned by a collision
    /// does not fire SelfDestruct again later.
    /// </summary>
    protected virtual void SelfDestruct()
    {
        CancelInvoke("SelfDestruct");

        EventManager.DespawnProjectile(transform.gameObject);
    }

    /// <summary>
    /// Public wrapper that lets outside code trigger the protected SelfDestruct.
    /// </summary>
    public void DoSelfDestruct()
    {
        SelfDestruct();
    }
}
