/*
 * Forwards trigger enters and exits to OnCollision with the other collider, passing true on enter
 * and false on exit. Nothing is raised when no event is assigned.
 */
using UnityEngine;
using UnityEngine.Events;

public class BoxCollisionEvents : MonoBehaviour {

    public CollisionEvent OnCollision;

    void OnTriggerEnter(Collider other)
    {
        if (OnCollision != null)
            OnCollision.Invoke(other, true);
    }
    void OnTriggerExit(Collider other)
    {
        if (OnCollision != null)
            OnCollision.Invoke(other, false);
    }
}
