/*
 * Turns a camera toward whatever lies ahead of its parent. GetFocusPoint casts a ray up to 100
 * units along the parent's forward axis and records whether it hit. A later SetFocusPoint points
 * the camera at the stored hit, or leaves the camera alone after a miss.
 */
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public partial class CameraRefocus
    {
        public Camera Camera;
        public Vector3 Lookatpoint;
        public Transform Parent;

        private Vector3 m_OrigCameraPos;
        private bool m_Refocus;

        public CameraRefocus(Camera camera, Transform parent, Vector3 origCameraPos)
        {
            m_OrigCameraPos = origCameraPos;
            Camera = camera;
            Parent = parent;
        }


        public void ChangeCamera(Camera camera)
        {
            Camera = camera;
        }


        public void ChangeParent(Transform parent)
        {
            Parent = parent;
        }


        public void GetFocusPoint()
        {
            // The ray starts at the parent position plus the original camera offset, taken in
            // world axes and not rotated by the parent.
            RaycastHit hitInfo;
            // cast a ray out from the camera and check where it hits
            if (Physics.Raycast(Parent.transform.position + m_OrigCameraPos, Parent.transform.forward, out hitInfo, 100))
            {
                // we hit, so store the point so we can focus on it in the next update
                Lookatpoint = hitInfo.point;
                m_Refocus = true;
            }
            else
            {
                // we didnt hit, no need to adjust next update as we are looking into the distance
                m_Refocus = false;
            }
        }


        public void SetFocusPoint()
        {
            // if we hit something in the previous update, rotate to focus on that point
            if (m_Refocus)
            {
                Camera.transform.LookAt(Lookatpoint);
            }
        }
    }
}
