// Stand-in for Unity UI's ScrollRect: its content is moved inside the view (the content's parent rect) by normalizedPosition, 0 showing the left/bottom edge and 1 the right/top.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        [SerializeField] private RectTransform m_Content;

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(Get(0), Get(1)); }
            set { Set(0, value.x); Set(1, value.y); }
        }

        RectTransform View { get { return m_Content.parent as RectTransform ?? (RectTransform)transform; } }

        // The content's hidden length along an axis and how far its min edge lies before the view's.
        float Hidden(int axis, out float before)
        {
            Rect view = View.rect, c = m_Content.rect;
            before = (axis == 0 ? view.x - c.x - m_Content.localPosition.x : view.y - c.y - m_Content.localPosition.y);
            return axis == 0 ? c.width - view.width : c.height - view.height;
        }

        float Get(int axis)
        {
            if (m_Content == null) return 0f;
            var hidden = Hidden(axis, out var before);
            return hidden <= 0f ? (before > 0f ? 1f : 0f) : before / hidden;
        }

        void Set(int axis, float value)
        {
            if (m_Content == null) return;
            var hidden = Hidden(axis, out var before);
            var move = before - value * Mathf.Max(hidden, 0f);
            var p = m_Content.localPosition;
            m_Content.localPosition = axis == 0 ? new Vector3(p.x + move, p.y, p.z) : new Vector3(p.x, p.y + move, p.z);
        }
    }
}
