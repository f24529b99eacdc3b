/*
 * Behavior tree conditional that succeeds when Target lies strictly closer than Distance,
 * comparing squared lengths. It fails when Target is null.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

[TaskCategory("WarShip/Basic")]
public partial class WithinRange : Conditional {

    public float Distance;
    public bool DiscardY;
    public SharedTransform Target;

    public override TaskStatus OnUpdate()
    {
        if (Target.Value != null){
            Vector3 dir = Target.Value.position - transform.position;
            // With DiscardY, height is ignored: a target 30 above and 40 across measures 40, not
            // 50.
            dir.y = DiscardY ? 0 : dir.y;
            return dir.sqrMagnitude < Distance * Distance ? TaskStatus.Success : TaskStatus.Failure;
        }
        return TaskStatus.Failure;
    }



}
