using UnityEngine;

// Calls in the player's airstrike. The mission's PowerUpsEvent.OnUse hands it each special power
// used; for an airstrike its aircraft appears above the player and fires its load at the enemy
// nearest the player, or at any enemy when none is near. The homing missiles search for their
// targets with TargetDead and FindClosedTarget.
public partial class AirstrikeSpawner : MonoBehaviour
{
    public GameObject Aircraft;
    public Vector3 SpawnOffset;
    public float TargetRange = 250f;

    public void Spawn(SpecialType type)
    {
        if (type != SpecialType.Airstrike)
            return;

        Transform player = EventManager.RequestPlayer();
        Transform target = FindClosedTarget(player, TargetRange);
        if (target == null)
            target = EventManager.RequestRandomEnemy(player);
        if (target == null)
            return;

        Aircraft.transform.position = player.position + SpawnOffset;
        Aircraft.SetActive(true);
        Aircraft.GetComponent<IFireLoad>().Use(target);
    }

    public static bool TargetDead(Transform target)
    {
        if (target == null)
            return true;
        Health health = target.GetComponentInParent<Health>();
        return health != null && !health.IsAlive();
    }

    public static Transform FindClosedTarget(Transform center, float range)
    {
        if (center == null)
            return null;
        Transform closest = null;
        float closestDistance = float.MaxValue;
        foreach (Collider col in Physics.OverlapSphere(center.position, range, LayerMask.GetMask("Enemy")))
        {
            Health health = col.GetComponentInParent<Health>();
            if (health == null || !health.IsAlive())
                continue;
            float distance = Vector3.Distance(center.position, health.transform.position);
            if (distance < closestDistance)
            {
                closestDistance = distance;
                closest = health.transform;
            }
        }
        return closest;
    }
}
