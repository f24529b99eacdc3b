/*
 * Behavior tree action that steers the aircraft toward Target on every tick and keeps returning
 * Running; it fails only when Target is null.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

[TaskCategory("WarShip/AirCraft/Movement")]
public partial class TurnToTarget : Action {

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

        float angle = Vector3.Angle(gameObject.transform.forward, Target.Value.position - transform.position);
        // Vector3.Angle gives the unsigned angle in degrees, and the cross product's y sign gives
        // the side. For forward (0,0,1) and a target at (-1,0,0), the cross is (0,-1,0), so the
        // craft turns left.
        Vector3 cross = Vector3.Cross(gameObject.transform.forward, Target.Value.position - transform.position);

        // Inside 10 degrees the craft stops turning, so it does not swing back and forth around
        // the target line.
        if (angle > 10){
            if (cross.y < 0){
                craft.TurnLeft();
            } else {
                craft.TurnRight();
            }
        } else {
            craft.HeadForward();
        }



        return TaskStatus.Running;
    }



}
