/*
 * Behavior tree action that sets the aircraft's throttle on every tick and keeps returning
 * Running. It fails only when Target is null.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

[TaskCategory("WarShip/AirCraft/Movement")]
public partial class Throttle : Action {

    public float DistanceToDeAccelerate;
    public SharedBool ForceThrottle;
    public SharedTransform Target;

    AirCraftController craft;

    public override void OnAwake(){
        craft = gameObject.GetComponent<AirCraftController>();
    }

    public override TaskStatus OnUpdate()
    {
        if (Target.Value == null){
            return TaskStatus.Failure;
        }

        Vector3 dir = Target.Value.position - transform.position;

        // Squared lengths are compared, which avoids a square root. With DistanceToDeAccelerate
        // 50, a target 40 away gives 1600 < 2500, so the craft slows unless ForceThrottle is set.
        if (ForceThrottle.Value || dir.sqrMagnitude >= DistanceToDeAccelerate * DistanceToDeAccelerate){
            craft.Accelerate();
        } else {
            craft.DeAccelerate();
        }

        return TaskStatus.Running;
    }



}
