/*
 * Behavior tree reference task that declares TargetInSight, Speed, rotationSpeed and MoveRadius as
 * shared variables, which can be set on the task. The base awake step runs inside OnStart instead
 * of at awake time, so it runs again on every start.
 */
namespace BehaviorDesigner.Runtime.Tasks
{
	[TaskDescription("Behavior Tree Reference for enemy wanderer.")]
	[TaskIcon("BehaviorTreeReferenceIcon.png")]
	[HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=53")]
	public class BehaviorTreeTank : BehaviorReference
	{
		public SharedBool TargetInSight;
		public SharedFloat Speed;
		public SharedFloat rotationSpeed;
		public SharedInt MoveRadius;

		/// <summary>
		/// This empty override keeps the base awake step from running here, because OnStart runs it
		/// instead.
		/// </summary>
		public override void OnAwake()
		{			
		}

		// The task is starting so reinitialize the variables.
		public override void OnStart()
		{
			// Any initialization which would normally occur within an Awake() method should instead be included here.
			base.OnAwake();
			// The base class OnStart contains logic to handle setting the behavior tree variables and starting the tree. Call the base OnStart at the end of the method.
			base.OnStart();
		}
	}
}
