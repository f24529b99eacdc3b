/*
 * A UI element the player drags with the pointer; a UIDroppable notes it while it is over it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace WelbeVel.UI
{
    public class UIDraggable : MonoBehaviour, IDragHandler
    {
        public void OnDrag(PointerEventData eventData)
        {
            transform.position += (Vector3)eventData.delta;
        }
    }
}
