/*
 * Tracks vehicles inside this trigger by root transform. While any remain, each frame it picks the
 * living one with the lowest current health, turns this object toward it and hands it to
 * FireOnEnemy. When the current target leaves, FireOnEnemy receives null.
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
            // A wreck leaves no trigger exit, so the dead and the destroyed are dropped here.
            targets.RemoveAll(x => x.Enemy == null || !x.Health.IsAlive());
            if (targets.Count == 0)
                break;
            // The sort is ascending, so targets[0] is the weakest; each root needs a Health for
            // the comparison.
            targets.Sort((x, y) => x.Health.CurrentHealth.CompareTo(y.Health.CurrentHealth));
            curTarget = targets[0].Enemy;
            transform.rotation = Quaternion.LookRotation(curTarget.position - transform.position);
            FireOnEnemy.Invoke(curTarget);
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
