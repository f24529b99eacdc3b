/*
 * Relays Unity pointer press and release on this object to the PointerDownEvent and PointerUpEvent
 * callbacks, skipping either one when nothing is subscribed.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace WelbeVel.MoreGames {
    public partial class OnPointerUpDown : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

        public event System.Action PointerDownEvent;
        public event System.Action PointerUpEvent;

        public void OnPointerDown(PointerEventData eventData) {
            if (PointerDownEvent != null) PointerDownEvent();
        }

        public void OnPointerUp(PointerEventData eventData) {
            if (PointerUpEvent != null) PointerUpEvent();
        }
    }
}
