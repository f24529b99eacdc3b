// Stand-in for the Behavior Designer Movement pack's Movement and NavMeshMovement base tasks: movement through the object's NavMeshAgent.
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Movement
{
    /// <summary>
    /// Only SetDestination and Stop are declared here; the pack's Movement base also declares path,
    /// velocity and arrival checks such as HasArrived.
    /// </summary>
    public abstract class Movement : Action
    {
        protected abstract bool SetDestination(Vector3 destination);
        protected abstract void Stop();
    }

    public abstract class NavMeshMovement : Movement
    {
        public SharedFloat speed = 10;
        public SharedFloat angularSpeed = 120;
        public SharedBool _StopOnTaskEnd = true;
        protected NavMeshAgent navMeshAgent;

        public override void OnAwake() { navMeshAgent = GetComponent<NavMeshAgent>(); }

        public override void OnStart()
        {
            navMeshAgent.speed = speed.Value;
            navMeshAgent.angularSpeed = angularSpeed.Value;
            navMeshAgent.isStopped = false;
        }

        protected override bool SetDestination(Vector3 destination)
        {
            navMeshAgent.isStopped = false;
            return navMeshAgent.SetDestination(destination);
        }

        protected override void Stop() { if (navMeshAgent.hasPath) navMeshAgent.isStopped = true; }

        public override void OnEnd() { if (_StopOnTaskEnd.Value) Stop(); }

        public override void OnBehaviorComplete() { Stop(); }

        public override void OnReset()
        {
            speed = 10;
            angularSpeed = 120;
            _StopOnTaskEnd = true;
        }
    }
}
