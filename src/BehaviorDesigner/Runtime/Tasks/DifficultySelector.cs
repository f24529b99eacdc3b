/*
 * Runs the child whose index equals gameDifficulty, so the difficulty setting chooses which branch
 * of the tree executes. The index is zero-based: a value of 1 picks the second child, and 3 needs
 * at least four children.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("The selector task is similar to an \"or\" operation. It will return success as soon as one of its child " +
                     "tasks return success. If a child task returns failure then it will sequentially run the next task. " +
                     "If no child task returns success then it will return failure.")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=26")]
    [TaskIcon("{SkinColor}SelectorIcon.png")]
    public class DifficultySelector : Composite
    {
        private int currentChildIndex;
        [Tooltip("set how fast the enemy reacts. 1 easy, 2 medium , 3 hard")]
        public SharedInt gameDifficulty;
        /// <summary>
        /// Status of the last child that ran; abort and end reset it to Inactive.
        /// </summary>
        private TaskStatus executionStatus = TaskStatus.Inactive;
        

        /// <summary>
        /// Behavior Designer reads this to decide which child to run, and it returns the difficulty
        /// value directly rather than a stored counter.
        /// </summary>
        public override int CurrentChildIndex()
        {
            return gameDifficulty.Value;
        }

        /// <summary>
        /// The selector runs its chosen child once: it can execute until that child has finished.
        /// </summary>
        /// <returns>True if the task can execute.</returns>
        public override bool CanExecute()
        {
            return executionStatus == TaskStatus.Inactive;
        }

        /// <summary>
        /// Stores the status of the child that has executed.
        /// </summary>
        /// <param name="childStatus"></param>
        public override void OnChildExecuted(TaskStatus childStatus)
        {
            // The child task has ran so update the currentChildIndex
            currentChildIndex = gameDifficulty.Value;
            executionStatus = childStatus;
        }

        /// <summary>
        /// Called when a conditional abort has occured. Do any cleanup within this method.
        /// </summary>
        /// <param name="childIndex">The index of the task that aborted.</param>
        public override void OnConditionalAbort(int childIndex)
        {
            currentChildIndex = gameDifficulty.Value;
            executionStatus = TaskStatus.Inactive;
        }

        /// <summary>
        /// Called when the task has ended.
        /// </summary>
        public override void OnEnd()
        {
            executionStatus = TaskStatus.Inactive;
            // Leaves the stored index at 0 for the next run; the child chosen still comes from
            // gameDifficulty.
            currentChildIndex = 0;
        }
    }
}
