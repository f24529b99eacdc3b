/*
 * Turns a UI button into a drop target for dragged items. On Awake it fits a trigger BoxCollider2D
 * to the RectTransform's size and makes the required Rigidbody2D kinematic, so that 2D trigger
 * callbacks fire without physics moving the element. The pointer handlers inherited from the
 * button are overridden to do nothing. Trigger enter and exit keep curDragable pointing at the
 * UIDraggable currently over it. MoveToPosition is a coroutine that ends by reparenting the given
 * transform under this object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine.Events;
using System.Collections;

namespace WelbeVel.UI
{
    [RequireComponent(typeof(Rigidbody2D), typeof(Collider2D))]
    public partial class UIDroppable : UIButton
    {
        public Transform Target;
        public BoxCollider2D myColl;

        private UIDraggable curDragable;

        protected override void Awake()
        {
            base.Awake();

            // myColl may already be assigned in the inspector; otherwise an existing BoxCollider2D
            // is used, and only if none exists is one added.
            if (myColl == null)
                myColl = GetComponent<BoxCollider2D>();

            if (myColl == null)
                myColl = gameObject.AddComponent<BoxCollider2D>();

            // Target must be a RectTransform, because its sizeDelta sets the collider size, for
            // example a 200 by 80 rect gives a 200 by 80 trigger.
            RectTransform rTarget = Target as RectTransform;
            myColl.size = rTarget.sizeDelta;
            myColl.isTrigger = true;

            Rigidbody2D rBody = GetComponent<Rigidbody2D>();
            if (rBody == null)
                Debug.LogError("No rigidbody2D found on : " + gameObject.name);
            else
            {
                // Kinematic bodies ignore gravity and forces but still report trigger contacts
                // with other colliders.
                rBody.isKinematic = true;
                rBody.collisionDetectionMode = CollisionDetectionMode2D.Discrete;
                rBody.constraints = RigidbodyConstraints2D.None;
            }
        }

        public override void OnPointerClick(PointerEventData eventData)
        { }

        public override void OnPointerDown(PointerEventData eventData)
        { }

        public override void OnPointerEnter(PointerEventData eventData)
        { }

        public override void OnPointerExit(PointerEventData eventData)
        { }

        public override void OnPointerUp(PointerEventData eventData)
        { }

        public void OnTriggerEnter2D(Collider2D col)
        {
            // GetComponent returns null when the entering collider has no UIDraggable, so a
            // non-draggable collider also replaces the current reference.
            curDragable = col.GetComponent<UIDraggable>();
        }

        public void OnTriggerExit2D(Collider2D col)
        {
            curDragable = null;
        }

        public IEnumerator MoveToPosition(Transform moveTarget)
        {
            var startPos = (Vector2)transform.position;
            var endPos = (Vector2)moveTarget.transform.position;

            float curTime = Time.time;

            float dist = Vector3.Distance(moveTarget.position, startPos);

            while((Vector2)moveTarget.transform.position != startPos)
            {
                float elapsedTime = Time.time - curTime;

                float value = elapsedTime/dist;

                moveTarget.transform.position = Vector3.Lerp(endPos,startPos,value);

                yield return new WaitForEndOfFrame();
            }
            Debug.Log("transition complete");

            // When the loop ends, moveTarget becomes a child of this drop zone, and as the last
            // sibling it is drawn on top of the other children.
            moveTarget.transform.parent = transform;
            moveTarget.SetAsLastSibling();
        }

        int Order()
        {
            return 1;
        }
    }
}
