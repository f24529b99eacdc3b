/*
 * Behavior tree conditional that succeeds while the IFireLoad component, cached once in OnAwake,
 * reports IsFiring and fails otherwise.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

[TaskCategory("WarShip/AirCraft/Weaponry")]
public class IsFiring : Conditional {

    IFireLoad fireLoad;

    public override void OnAwake()
    {
        fireLoad = gameObject.GetComponent<IFireLoad>();
    }

    public override TaskStatus OnUpdate()
    {
        return !fireLoad.IsFiring ? TaskStatus.Failure : TaskStatus.Success;
    }



}
