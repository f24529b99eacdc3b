using UnityEngine;

public static class AirstrikeSpawner
{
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
