/*
 * Guided projectile that steers toward a live target and speeds up while doing so. It keeps
 * picking a new target when its current one is gone or dead, and destroys itself once no target
 * can be found. On enable it records its base speed. Each Update it retargets if needed, eases its
 * speed toward double that base, and slerps its rotation toward the target. FixedUpdate pushes the
 * rigidbody along its facing. SelfDestruct restores every field before the base class despawns the
 * object, so a pooled instance starts clean the next time it is used.
 */
using System;
using UnityEngine;

public partial class HomingAirstrike : Projectile
{
    public float Speed;
    public float RotationSpeed;

    private Rigidbody Rigidbody;
    private Transform player;
    private Transform Newtarget;
    private float startSpeed;
    private Quaternion targetRotation;

    public HomingAirstrike()
    {
    }

    protected override void Awake()
    {
        base.Awake();
        Rigidbody = GetComponent<Rigidbody>();

        // The player reference is cached once and later used as the centre of the closest-target
        // search.
        player = EventManager.RequestPlayer();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Speed is captured on every enable, and SelfDestruct puts Speed back to this value so a
        // reused instance does not start at the doubled speed.
        startSpeed = Speed;
    }

    public override void SetProjectile(Transform _target, Vector3 targetPos, float dam, bool useDamageRadius,
        Action<Vector3> onHitCallback = null)
    {
        // The transform passed in is stored as the initial homing target before the base class
        // records damage and the callback. A fireable passes the fire position it fired from
        // instead: a missile never homes on its own gun, and finds its target as Update does.
        Newtarget = _target.GetComponentInParent<Gun>() == null ? _target : null;

        base.SetProjectile(_target, targetPos, dam, useDamageRadius, onHitCallback);

        transform.LookAt(targetPos);
    }

    private void FixedUpdate()
    {
        // Velocity is only driven while a target exists, and always along the current facing, so
        // turning is what bends the path.
        if (Newtarget != null) Rigidbody.velocity = transform.forward * Speed;
    }

    private void Update()
    {
        // Retargeting happens both when there is no target and when the current one is reported
        // dead.
        if (Newtarget == null) GetBestTarget();
        else
        {
            if (AirstrikeSpawner.TargetDead(Newtarget)) GetBestTarget();
        }


        if (Newtarget != null)
        {
            // Speed climbs by 10 per second toward twice the start value: with a start speed of 20
            // it reaches 40 after 2 seconds, then stays there.
            if (startSpeed * 2f != Speed)
                Speed = Mathf.MoveTowards(Speed, startSpeed * 2f, Time.deltaTime * 10);

            var dir = Newtarget.position - transform.position;

            targetRotation = Quaternion.LookRotation(dir);
            // Slerp with deltaTime times RotationSpeed turns only part of the way each frame,
            // which gives the missile a curved turn rather than a snap.
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * RotationSpeed);
        }
        else
        {
            SelfDestruct();
        }
    }

    private void SetTarget(Transform currentTarget)
    {
        Newtarget = currentTarget;
    }

    protected void GetBestTarget()
    {
        // Three fallbacks are tried in order: the closest target within 50 of the player, then
        // whatever the RequestTarget callback supplies through SetTarget, then a random enemy
        // relative to this missile.
        Newtarget = AirstrikeSpawner.FindClosedTarget(player, 50);
        if (Newtarget == null) EventManager.RequestTarget(SetTarget);
        if (Newtarget == null) Newtarget = EventManager.RequestRandomEnemy(transform);
    }

    /// <summary>
    /// All motion and targeting state is reset here because the object is despawned for reuse
    /// rather than destroyed.
    /// </summary>
    protected override void SelfDestruct()
    {
        Newtarget = null;
        Rigidbody.velocity = Vector3.zero;
        Rigidbody.angularVelocity = Vector3.zero;
        targetRotation = Quaternion.identity;
        Speed = startSpeed;

        base.SelfDestruct();
    }
}
