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

    public void OnDrag(PointerEventData eventData)
    {
        force += eventData.delta * Time.deltaTime * multiplier;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
    }

    public void OnPointerUp(PointerEventData eventData)
    {
    }

    public Quaternion GetRotation()
    {
        force -= force * (drag * Time.deltaTime);

        float yRotation = (Invert == false) ? force.x : -force.x;

        // Calculation rotation
        rotation = Quaternion.Euler(0, yRotation + rotation.eulerAngles.y, 0);

        // Return
        return rotation;
    }
}
