/*
 * Forwards a behavior tree's attack request to subscribers, passing the target's transform.
 */
using UnityEngine;

public partial class BehaviorEventListener : MonoBehaviour
{
    public event System.Action<Transform> OnShipAttack;

    public void ShipAttack(GameObject target)
    {
        if (OnShipAttack != null) OnShipAttack(target.transform);
    }
}
