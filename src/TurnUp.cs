/*
 * Behavior tree action that pitches the aircraft up through AirCraftController.HeadUp and succeeds
 * in the same tick.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

[TaskCategory("WarShip/AirCraft/Movement")]
public partial class TurnUp : Action {

    AirCraftController craft;

    public override void OnAwake()
    {
        craft = gameObject.GetComponent<AirCraftController>();
    }

    public override TaskStatus OnUpdate()
    {
        craft.HeadUp();
        return TaskStatus.Success;
    }



}
