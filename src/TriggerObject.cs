/*
 * At Awake it adds a trigger sphere to its own object, then raises OnTriggerEnterEvent for every
 * collider that enters it.
 */
using System;
using UnityEngine;

public class TriggerObject : MonoBehaviour
{
    public event Action OnTriggerEnterEvent;

    private SphereCollider triggerCollider;

    private void Awake()
    {
        triggerCollider = gameObject.AddComponent<SphereCollider>();
        triggerCollider.isTrigger = true;
    }

    /// <summary>
    /// Call this only after Awake, because the collider exists only once Awake has added it.
    /// </summary>
    public void SetRadius(float radius)
    {
        triggerCollider.radius = radius;
    }

    public void SetLayer(int layer)
    {
        gameObject.layer = layer;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (OnTriggerEnterEvent != null)
            OnTriggerEnterEvent();
    }
}
