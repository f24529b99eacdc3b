/*
 * Marks a world object as a HUD objective and owns its UI image, arrow and four distance labels.
 * It registers with the HudObjective singleton on Start and OnEnable, and removes itself on
 * OnDisable and OnDestroy. OnDestroy also destroys the UI image, which after registration sits
 * under the HUD rather than under this object. HudObjective calls the Set methods every frame.
 * SetTextAlignment picks which label SetUnit writes to, so the alignment must be set before the
 * unit text for the label to update.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeVel.Hud
{
    public partial class ObjectiveIcon : MonoBehaviour
    {
        public Vector2 ScreenOffset;
        public Image Arrow;
        public float AngleOffset;
        public Text TextLeft;
        public Text TextRight;
        public Text TextTop;
        public Text TextBottem;
        public HideType HideIcon;
        public float HideIconDistance;

        [SerializeField] private Image _UIIcon;
        private Text _currentText;

        /// <summary>
        /// Returns the UIIcon object, instantiate if not already exists
        /// </summary>
        public Image UIIcon
        {
            get
            {
                if (_UIIcon == null)
                {
                    // Made lazily when no image is assigned. It starts as a child of this object
                    // until RegisterIcon moves it under the HUD.
                    _UIIcon = new GameObject("UIIcon", typeof(RectTransform)).AddComponent<Image>();
                    _UIIcon.transform.SetParent(transform, false);
                }
                return _UIIcon;
            }
        }

        /// <summary>
        /// Sets the text alignment of the object to display on aligned screen
        /// </summary>
        public void SetTextAlignment(Alignment textAlignment)
        {
            // Each label sits on the side opposite the screen edge. An icon pinned to the right
            // edge shows TextLeft, so its text stays on screen.
            if (TextLeft != null)
                TextLeft.gameObject.SetActive(textAlignment == Alignment.Right);
            if (TextRight != null)
                TextRight.gameObject.SetActive(textAlignment == Alignment.Left);
            if (TextTop != null)
                TextTop.gameObject.SetActive(textAlignment == Alignment.Bottem);
            if (TextBottem != null)
                TextBottem.gameObject.SetActive(textAlignment == Alignment.Top);

            // Alignment.None matches no case, so _currentText keeps its earlier label while all
            // four labels are hidden.
            switch (textAlignment)
            {
                case Alignment.Right:
                    _currentText = TextLeft;
                    break;
                case Alignment.Left:
                    _currentText = TextRight;
                    break;
                case Alignment.Bottem:
                    _currentText = TextTop;
                    break;
                case Alignment.Top:
                    _currentText = TextBottem;
                    break;
            }
        }

        /// <summary>
        /// Sets the angle of Arrow attached to the icon
        /// </summary>
        public void SetArrowRotation(float angle)
        {
            if (Arrow != null)
                Arrow.transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle + AngleOffset));
        }

        /// <summary>
        /// Sets the Arrow component active
        /// </summary>
        public void SetArrowActive(bool value)
        {
            if (Arrow != null)
                Arrow.gameObject.SetActive(value);
        }

        /// <summary>
        /// Sets the distance label
        /// </summary>
        public void SetUnit(string unitType, float distance)
        {
            if (_currentText != null)
                _currentText.text = Mathf.Round(distance) + " " + unitType;

            // When the distance is at or below HideIconDistance, either the whole icon or just its
            // label is hidden, depending on HideIcon.
            switch (HideIcon)
            {
                case HideType.HideIcon:
                    UIIcon.gameObject.SetActive(distance > HideIconDistance);
                    break;
                case HideType.HideUnitText:
                    if(_currentText != null)
                        _currentText.gameObject.SetActive(distance > HideIconDistance);
                    break;
            }
        }

        /// <summary>
        /// Register object
        /// </summary>
        protected virtual void Start()
        {
            // Hides all labels until HudObjective picks an alignment in its first SetObjective
            // call.
            SetTextAlignment(Alignment.None);
            HudObjective.Instance.RegisterIcon(this);
        }

        /// <summary>
        /// Register object
        /// </summary>
        protected virtual void OnEnable()
        {
            // Activate
            if (UIIcon != null)
                UIIcon.gameObject.SetActive(true);
            // The null check allows for no HUD existing yet. If it is found, RegisterIcon ignores
            // a repeat registration from Start.
            if (HudObjective.Instance != null)
                HudObjective.Instance.RegisterIcon(this);
        }

        /// <summary>
        /// Removes the icon if deactivated
        /// </summary>
        protected virtual void OnDisable()
        {
            if (HudObjective.Instance != null)
                HudObjective.Instance.RemoveIcon(this);
        }

        /// <summary>
        /// Removes and destroys the icon if attached to object that is destroyed
        /// </summary>
        protected virtual void OnDestroy()
        {
            if (HudObjective.Instance != null)
                HudObjective.Instance.RemoveIcon(this);

            // The image is destroyed here because it no longer sits under this object's hierarchy
            // once registered, so it would not be removed along with this object.
            if (UIIcon != null)
                Destroy(UIIcon.gameObject);
        }

        /// <summary>
        /// Draws icon logo
        /// </summary>
        protected virtual void OnDrawGizmos()
        {
            Gizmos.DrawIcon(transform.position, "Icon_Objective.png");
        }
    }
}
