/*
 * Turns finger drags into camera turning. Each drag event adds the scaled movement to a stored
 * force and reports X and Y acceleration through EventManager, and lifting the finger zeroes both.
 * Each GetRotation call damps that force and adds its x part to the stored yaw.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public partial class CameraTouchPanel : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    public float multiplier;
    public float drag;
    public bool Invert;

    private Vector2 force;
    private Quaternion rotation;

    #region Event Methods

    void Awake()
    {
        rotation = Quaternion.identity;
    }

    #endregion

    // In a mission a drag turns the game camera (and the guns with it) as tilting does, until the
    // finger lifts.
    public void OnDrag(PointerEventData eventData)
    {
        // Force grows with drag distance and frame time: a delta of (10, 0) at 0.02 s with
        // multiplier 5 adds (1, 0).
        force += eventData.delta * Time.deltaTime * multiplier;
        // Invert flips only the horizontal axis; the vertical value is never negated.
        EventManager.UpdateXAcceleration((Invert == false ? eventData.delta.x : -eventData.delta.x) * multiplier);
        EventManager.UpdateYAcceleration(eventData.delta.y * multiplier);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        EventManager.UpdateXAcceleration(0);
        EventManager.UpdateYAcceleration(0);
    }

    public Quaternion GetRotation()
    {
        // Each call removes drag × deltaTime of the force, so with drag 2 at 0.02 s it shrinks by
        // 4% per call.
        force -= force * (drag * Time.deltaTime);

        // Only force.x turns the camera; force.y is kept but never used in the rotation.
        float yRotation = (Invert == false) ? force.x : -force.x;

        // Calculation rotation
        rotation = Quaternion.Euler(0, yRotation + rotation.eulerAngles.y, 0);

        // Return
        return rotation;
    }
}
