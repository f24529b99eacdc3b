/*
 * Succeeds while a Unity network server is active and fails otherwise.
 */
using UnityEngine.Networking;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityNetwork {
    public class IsServer : Conditional
    {
        public override TaskStatus OnUpdate() => !NetworkServer.active ? TaskStatus.Failure : TaskStatus.Success;
    }
}
