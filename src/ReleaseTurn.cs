/*
 * Behavior tree action that straightens the aircraft by calling HeadForward on its
 * AirCraftController, fetched once in OnAwake, and succeeds in the same tick.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

[TaskCategory("WarShip/AirCraft/Movement")]
public partial class ReleaseTurn : Action {

    AirCraftController craft;

    public override void OnAwake()
    {
        craft = gameObject.GetComponent<AirCraftController>();
    }

    public override TaskStatus OnUpdate()
    {
        craft.HeadForward();
        return TaskStatus.Success;
    }



}
