/*
 * Publishes RootGameObject into the attached behavior tree as the shared variable named Self, both
 * in Awake and whenever RegisterPlayer runs.
 */
using BehaviorDesigner.Runtime;
using UnityEngine;

public partial class BehaviorHelper : MonoBehaviour
{
    public GameObject RootGameObject;

    protected BehaviorTree _BehaviorTree;

    protected virtual void Awake()
    {
        _BehaviorTree = GetComponent<BehaviorTree>();
        // When RootGameObject is unset, this object becomes the root, published now and for later uses.
        if (RootGameObject == null) RootGameObject = gameObject;
        var self = new SharedGameObject();
        self.Value = RootGameObject;
        _BehaviorTree.SetVariable("Self", self);
    }

    protected virtual void RegisterPlayer(Transform trans)
    {
        var self = new SharedGameObject();
        self.Value = RootGameObject;
        _BehaviorTree.SetVariable("Self", self);
    }
}
