/*
 * Behavior tree reference task with no logic of its own. It only declares settings for a wandering
 * enemy: a Difficulty integer, shared speed and rotation speed, move and stop distances, and flags
 * for tag-based targeting.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{

    [TaskIcon("BehaviorTreeReferenceIcon.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=53")]
    [TaskDescription("Behavior Tree Reference for enemy wanderer.")]
    public class BehaviorTreeWanderer : BehaviorReference
    {
        [Tooltip("set how fast the enemy reacts. 0 easy, 1 medium , 2 hard")]
        public int Difficulty;
     
        public SharedFloat Speed;
        public SharedFloat rotationSpeed;
        public SharedFloat moveDistance;
        public SharedFloat stopDistance;

        public SharedString targetTag;
        public SharedBool useTag;

        public SharedBool useTagAndTarget;
    }
}
