/*
 * Behavior tree action that fires the object's IFireLoad at the Target value in a single tick,
 * succeeding when it fired and failing when the object has no IFireLoad component.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

[TaskCategory("WarShip/AirCraft/Weaponry")]
public partial class AirCraftFire : Action {

    public SharedTransform Target;

    IFireLoad fl;

    public override void OnAwake()
    {
        fl = gameObject.GetComponent<IFireLoad>();
    }

    public override TaskStatus OnUpdate()
    {
        if (fl != null)
        {
            fl.Use(Target.Value);
            return TaskStatus.Success;
        }
        return TaskStatus.Failure;

    }



}
