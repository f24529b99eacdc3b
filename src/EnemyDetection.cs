/*
 * Tracks vehicles inside this trigger by root transform. While any remain, each frame it picks the
 * one with the lowest current health and turns this object toward it. When the current target
 * leaves, FireOnEnemy receives null.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public partial class EnemyDetection : MonoBehaviour
{
    [System.Serializable]
    public class EnemyEvent : UnityEvent<Transform> { }

    public EnemyEvent FireOnEnemy;

    private List<Target> targets = new List<Target>();
    private Transform curTarget;

    public void OnTriggerEnter(Collider other)
    {
        Target t = new Target(other.transform.root);
        targets.Add(t);
        if (targets.Count == 1)
            StartCoroutine("LoopThroughTargets");
    }

    public void OnTriggerExit(Collider other)
    {
        targets.Remove(targets.Find(x => x.Enemy == other.transform.root));
        if (targets.Count == 0)
            StopCoroutine("LoopThroughTargets");
        if (curTarget == other.transform.root)
        {
            curTarget = null;
            if(FireOnEnemy != null)
                FireOnEnemy.Invoke(null);
        }
    }

    IEnumerator LoopThroughTargets()
    {
        while (targets.Count > 0)
        {
            // The sort is ascending, so targets[0] is the weakest; each root needs a Health for
            // the comparison.
            targets.Sort((x, y) => x.Health.CurrentHealth.CompareTo(y.Health.CurrentHealth));
            curTarget = targets[0].Enemy;
            transform.rotation = Quaternion.LookRotation(curTarget.position - transform.position);
            yield return null;
        }
    }

    private partial class Target
    {
        public Transform Enemy;
        public Health Health;

        public Target(Transform t)
        {
            Enemy = t;
            Health = t.GetComponent<Health>();
        }
    }
}
