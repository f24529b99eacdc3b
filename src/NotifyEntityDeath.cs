/*
 * When this object's Health reports death, broadcasts the configured Event to every behavior tree
 * the BehaviorManager holds.
 */
using BehaviorDesigner.Runtime;
using UnityEngine;

public partial class NotifyEntityDeath : MonoBehaviour
{
    [SerializeField] private string Event;

    /// <summary>
    /// The handler is added on enable and removed on disable, so re-enabling the object never
    /// stacks duplicate subscriptions.
    /// </summary>
    private void OnEnable()
    {
        var health = GetComponent<Health>();
        if (health != null) health.OnDeath += Notify;
    }

    private void OnDisable()
    {
        var health = GetComponent<Health>();
        if (health != null) health.OnDeath -= Notify;
    }

    private void Notify()
    {
        foreach (var behaviorTree in BehaviorManager.instance.BehaviorTrees) behaviorTree.behavior.SendEvent(Event);
    }
}
