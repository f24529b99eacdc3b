/*
 * Rotates target, or this object's own transform, by speed every frame, so the spin rate follows
 * the frame rate.
 */
using UnityEngine;

namespace WelbeVel.UI
{
    public partial class UIRotate : MonoBehaviour
    {
        public Transform target;
        public Vector3 speed;

        void Awake()
        {
            if(target == null)
                target = transform;
        }
	
        void Update()
        {
            if(target != null)
                target.Rotate(speed);
        }
    }
}
