/*
 * Keeps registered world objectives visible as screen-space HUD icons. ObjectiveIcon components
 * register and remove themselves, and RegisterIcon moves each icon's UI image under this
 * transform. Every LateUpdate sorts the icons, then SetObjective projects each one to the screen.
 * A target that is visible is placed at its screen point. A target off screen or behind the camera
 * is pinned to the screen edge, an arrow is shown, and the label is turned to face inward. Every
 * on-screen distance is measured from the main camera and multiplied by UnitScale.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace WelbeVel.Hud
{
    public partial class HudObjective : MonoBehaviour
    {
        public Camera Camera;
        public Vector2 Offset;
        public string UnitType;
        public float UnitScale;

        private static HudObjective _instance;
        private CanvasScaler _canvasScaler;
        private List<ObjectiveIcon> _objectiveIcons = new List<ObjectiveIcon>();

        /// <summary>
        /// Get HudObjective Instance
        /// </summary>
        public static HudObjective Instance
        {
            get
            {
                if (_instance == null)
                    _instance = FindObjectOfType<HudObjective>();
                return _instance;
            }
        }

        /// <summary>
        /// Singelton In Awake
        /// </summary>
        protected virtual void Awake()
        {
            if (_instance != null)
                _instance = this;

            if (Camera == null)
                Camera = UnityEngine.Camera.main;

            _canvasScaler = GetComponentInParent<CanvasScaler>();
        }

        /// <summary>
        /// Sets objectives display icons according to Screen position
        /// </summary>
        protected virtual void LateUpdate()
        {
            // Everything below measures from the main camera, so the update is skipped when there
            // is none.
            if (UnityEngine.Camera.main == null) return;

            // Order by distance if more than 1
            _objectiveIcons = _objectiveIcons.OrderByDescending((icon) => Vector3.SqrMagnitude(UnityEngine.Camera.main.transform.position - icon.transform.position)).ToList();

            // Display icons
            for (int i = 0; i < _objectiveIcons.Count; i++)
            {
                var objectiveIcon = _objectiveIcons[i];
                if (objectiveIcon != null)
                {
                    // Sets the index
                    objectiveIcon.UIIcon.transform.SetSiblingIndex(i);

                    SetObjective(objectiveIcon);
                }
            }
        }

        /// <summary>
        /// Adds an icon to follow on the screen
        /// </summary>
        public void RegisterIcon(ObjectiveIcon objectiveIcon)
        {
            // Registering twice is ignored. Start and OnEnable can both register the same icon.
            if (_objectiveIcons.Contains(objectiveIcon))
                return;

            if (objectiveIcon.UIIcon != null)
            {
                // Re-parent icon
                objectiveIcon.UIIcon.transform.parent = transform;
                objectiveIcon.UIIcon.transform.position = Vector3.zero;
                objectiveIcon.UIIcon.transform.localScale = Vector3.one;
                objectiveIcon.UIIcon.transform.localRotation = Quaternion.identity;
                objectiveIcon.UIIcon.gameObject.SetActive(true);
                _objectiveIcons.Add(objectiveIcon);
            }
            else
            {
                Debug.LogWarning("UIIcon is NULL");
            }
        }

        /// <summary>
        /// Removes an icon
        /// </summary>
        public void RemoveIcon(ObjectiveIcon objectiveIcon)
        {
            // Deactivates the UI image but keeps it parented under the HUD;
            // ObjectiveIcon.OnDestroy destroys it.
            objectiveIcon.UIIcon.gameObject.SetActive(false);
            _objectiveIcons.Remove(objectiveIcon);
        }

        /// <summary>
        /// Sets Objective
        /// </summary>
        protected void SetObjective(ObjectiveIcon icon)
        {
            // Offset is in canvas units. Multiplying by the canvas's local x scale turns it into
            // screen pixels for the edge margins.
            Vector2 screenOffset = Offset * _canvasScaler.transform.localScale.x;

            // Checks if in front of the camera
            if (Vector3.Dot(icon.transform.position - UnityEngine.Camera.main.transform.position, UnityEngine.Camera.main.transform.forward) > 0)
            {
                Vector3 clampScreenPos;
                // True means the viewport position had to be clamped, so the target is off screen
                // and its icon is pinned to an edge.
                if (ClampWorldToViewportScreen(icon.transform.position, screenOffset + icon.ScreenOffset * _canvasScaler.transform.localScale.x, out clampScreenPos))
                {
                    // Displayed clamped icons on the edge,
                    // Clamped point is also edge point,
                    // Sets alignment of icon near the edge
                    icon.SetArrowActive(true);
                    Alignment alignment = GetPointAlignment(GetCenterRotation(clampScreenPos));
                    icon.SetTextAlignment(alignment);
                    icon.SetArrowRotation(GetCornerRotation(alignment));
                }
                else
                {
                    // Displayed visable icons
                    icon.SetArrowActive(false);
                    icon.SetTextAlignment(Alignment.Bottem);
                }

                icon.SetUnit(UnitType, Vector3.Distance(UnityEngine.Camera.main.transform.position, icon.transform.position) * UnitScale);
                // Visible targets land at their projected point; clamped ones land on the
                // margin-clamped edge point.
                icon.UIIcon.transform.position = clampScreenPos;
            }
            else
            {
                // Find distance away from camera on direction vector
                float distance = Vector3.Distance(icon.transform.position, UnityEngine.Camera.main.transform.position);
                Vector3 directionVec = Vector3.Normalize(icon.transform.position - UnityEngine.Camera.main.transform.position);
                // Reflecting across the forward axis flips the behind-camera direction to the
                // front. At the same distance, this gives a point that projects to the side the
                // target lies on.
                Vector3 revDirectionVec = Vector3.Reflect(directionVec, UnityEngine.Camera.main.transform.forward);

                Vector3 closedScreenPos;
                ClampWorldToViewportScreen(UnityEngine.Camera.main.transform.position + revDirectionVec * distance, screenOffset + icon.ScreenOffset * _canvasScaler.transform.localScale.x, out closedScreenPos);

                float screenCornerRotation = GetCenterRotation(closedScreenPos);
                // The projected point is replaced with the point where the ray from the screen
                // center, at that angle, meets the screen border. The projection of a point behind
                // the camera alone could land well inside the screen.
                closedScreenPos = FindClosedPointInCorner(screenCornerRotation, screenOffset + icon.ScreenOffset * _canvasScaler.transform.localScale.x);

                Alignment alignment = GetPointAlignment(GetCenterRotation(closedScreenPos));

                icon.SetArrowActive(true);
                icon.UIIcon.transform.position = closedScreenPos;
                icon.SetArrowRotation(GetCornerRotation(alignment));
                icon.SetTextAlignment(alignment);
                icon.SetUnit(UnitType, Vector3.Distance(UnityEngine.Camera.main.transform.position, icon.transform.position) * UnitScale);
            }
        }

        /// <summary>
        /// Clamps icons to the inside of the view screen quad
        /// </summary>
        protected bool ClampWorldToViewportScreen(Vector3 pos, Vector2 screenOffset, out Vector3 screenPoint)
        {
            screenPoint = Vector3.zero;
            // Projects with the Camera field, while the rest of the class measures from
            // Camera.main.
            Vector3 screenPos = Camera.WorldToViewportPoint(pos);

            bool xClamped = false;
            bool yClamped = false;

            xClamped = Clamp(screenPos.x, out screenPos.x, 0.0f, 1.0f);
            yClamped = Clamp(screenPos.y, out screenPos.y, 0.0f, 1.0f);

            // Viewport values in 0 to 1 are scaled to pixels and kept at least screenOffset away
            // from each border. Hitting only this margin does not count as clamped in the return
            // value.
            screenPoint.x = Mathf.Clamp(screenPos.x * Screen.width, screenOffset.x, Screen.width - screenOffset.x);
            screenPoint.y = Mathf.Clamp(screenPos.y * Screen.height, screenOffset.y, Screen.height - screenOffset.y);

            screenPoint.z = pos.z;

            return (xClamped ? true : yClamped);
        }

        /// <summary>
        /// Get the rotation of ScreenPos to the center.
        /// </summary>
        protected float GetCenterRotation(Vector2 ScreenPos)
        {
            Vector2 screenCenter;
            screenCenter.x = Screen.width / 2;
            screenCenter.y = Screen.height / 2;
            // Angle in degrees of the vector from the point to the screen center. A point left of
            // center gives 0, a point below center gives 90, a point above gives -90, and a point
            // right of center gives ±180.
            return Mathf.Atan2(screenCenter.y - ScreenPos.y, screenCenter.x - ScreenPos.x) * Mathf.Rad2Deg;
        }

        /// <summary>
        /// Gets the corner rotation of the text object
        /// </summary>
        protected float GetCornerRotation(Alignment alignment)
        {
            switch (alignment)
            {
                case Alignment.Top:
                    return 180;
                case Alignment.Bottem:
                    return 0;
                case Alignment.Right:
                    return 90;
                case Alignment.Left:
                    return -90;
            }

            return 0;
        }

        /// <summary>
        /// Get the last alignment of the ScreenPos - aligns the arrow.
        /// </summary>
        protected Alignment GetPointAlignment(float rotation)
        {
            Vector2 screenCenter;
            screenCenter.x = Screen.width / 2;
            screenCenter.y = Screen.height / 2;

            // The corner angle separates edges. On a 1920x1080 screen, atan2 gives about 60.6, so
            // angle is about 150.6 and 180 - angle is about 29.4.
            float angle = Mathf.Atan2(Screen.width, Screen.height) * Mathf.Rad2Deg + 90;

            // With those numbers: 29.4 to 150.6 is Bottom, -150.6 to -29.4 is Top, an absolute
            // value under 29.4 is Left, and over 150.6 is Right. A value exactly on a boundary
            // returns None.
            if (rotation < angle && rotation > 180 - angle)
                return Alignment.Bottem;
            if (rotation > -angle && rotation < -(180 - angle))
                return Alignment.Top;
            if (Mathf.Abs(rotation) < 180 - angle)
                return Alignment.Left;
            if (Mathf.Abs(rotation) > angle)
                return Alignment.Right;

            return Alignment.None;
        }

        /// <summary>
        /// Find last point of the corner of the device viewport.
        /// </summary>
        private Vector2 FindClosedPointInCorner(float rotation, Vector2 screenOffset)
        {
            Vector2 screenCenter;
            screenCenter.x = Screen.width / 2;
            screenCenter.y = Screen.height / 2;

            Alignment alignment = GetPointAlignment(rotation);
            Vector2 closedPoint = Vector2.zero;
            switch (alignment)
            {
                case Alignment.Left:
                    // On the left edge, x is 0 and y is found by running the angle's tangent
                    // across half the width from center height. For rotation 0, the point is (0,
                    // center y).
                    closedPoint.y = screenCenter.x * Mathf.Tan(-rotation * Mathf.Deg2Rad);
                    closedPoint.y = Mathf.Clamp(screenCenter.y + closedPoint.y, 0, Screen.height);
                    closedPoint.x = 0;
                    break;
                case Alignment.Right:
                    closedPoint.y = screenCenter.x * Mathf.Tan(rotation * Mathf.Deg2Rad);
                    closedPoint.y = Mathf.Clamp(screenCenter.y + closedPoint.y, 0, Screen.height);
                    closedPoint.x = Screen.width;
                    break;
                case Alignment.Top:
                    // The top and bottom cases shift the angle by 90 degrees, so the tangent runs
                    // across half the height to the horizontal position.
                    closedPoint.x = screenCenter.y * Mathf.Tan((-rotation + 90) * Mathf.Deg2Rad);
                    closedPoint.x = Mathf.Clamp(screenCenter.x + closedPoint.x, 0, Screen.width);
                    closedPoint.y = Screen.height;
                    break;
                case Alignment.Bottem:
                    closedPoint.x = screenCenter.y * Mathf.Tan((rotation + 90) * Mathf.Deg2Rad);
                    closedPoint.x = Mathf.Clamp(screenCenter.x + closedPoint.x, 0, Screen.width);
                    closedPoint.y = 0;
                    break;
            }

            // The edge point is pulled inward by the icon's margins, so the icon is not cut off at
            // the border.
            closedPoint.x = Mathf.Clamp(closedPoint.x, screenOffset.x, Screen.width - screenOffset.x);
            closedPoint.y = Mathf.Clamp(closedPoint.y, screenOffset.y, Screen.height - screenOffset.y);
            return closedPoint;
        }

        /// <summary>
        /// Clamps value between min and max into clampValue.
        /// Returns true if the value was out of range.
        /// </summary>
        public static bool Clamp(float value, out float clampValue, float min, float max)
        {
            // Unlike Mathf.Clamp, this also reports clamping. For range 0 to 1, a value of 1.3
            // gives 1 and true, and 0.4 gives 0.4 and false.
            clampValue = value;
            if (value < min)
            {
                clampValue = min;
                return true;
            }
            if (value > max)
            {
                clampValue = max;
                return true;
            }
            return false;
        }
    }
}
