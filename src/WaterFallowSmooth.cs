/*
 * Keeps this object under the registered player. On the register event and every frame it copies
 * the target's X and Z and pins Y at zero, so it tracks horizontally only. Start copies the full
 * position once, and the first Update then flattens it.
 */
using UnityEngine;

public partial class WaterFallowSmooth : MonoBehaviour
{
    public Transform Target;

    private void OnEnable()
    {
        EventManager.OnRegisterPlayer += EventManager_OnRegisterPlayer;
    }

    private void OnDisable()
    {
        EventManager.OnRegisterPlayer -= EventManager_OnRegisterPlayer;
    }

    private void EventManager_OnRegisterPlayer(Transform player)
    {
        Target = player;
        Vector3 p = player.position;
        p.y = 0;
        transform.position = p;
    }

    private void Start()
    {
        if (Target != null)
            transform.position = Target.position;
    }

    private void Update()
    {
        if (Target != null)
        {
            Vector3 p = Target.position;
            p.y = 0;
            transform.position = p;
        }
    }
}
