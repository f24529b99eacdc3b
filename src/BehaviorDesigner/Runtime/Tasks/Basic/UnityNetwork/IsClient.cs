/*
 * Succeeds while a Unity network client is active and fails otherwise.
 */
using UnityEngine.Networking;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityNetwork {
    public class IsClient : Conditional
    {
        public override TaskStatus OnUpdate() => !NetworkClient.active ? TaskStatus.Failure : TaskStatus.Success;
    }
}
