// Stand-in for Unity UI's Graphic: a coloured UI element with a material; its mesh and material are rebuilt when it is enabled, and CrossFadeColor tweens its CanvasRenderer's colour.
using System.Collections;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        [SerializeField] protected Material m_Material;
        [SerializeField] private Color m_Color = Color.white;
        Coroutine fade;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public virtual Material material { get { return m_Material; } set { m_Material = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }

        protected override void OnEnable()
        {
            base.OnEnable();
            OnPopulateMesh(new VertexHelper());
            UpdateMaterial();
        }

        protected virtual void UpdateMaterial()
        {
            var cr = GetComponent<CanvasRenderer>();
            if (IsActive() && cr != null) cr.SetMaterial(material, null);
        }

        // The default mesh: one quad over the rect.
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            var r = rectTransform == null ? new Rect(0, 0, 0, 0) : rectTransform.rect;
            // Unlike Unity, whose default mesh also gives each corner the graphic's colour and a
            // UV and joins the four vertices with two triangles, this stub adds only the four bare
            // positions.
            foreach (var p in new[] { new Vector2(r.x, r.y), new Vector2(r.x, r.y + r.height), new Vector2(r.x + r.width, r.y + r.height), new Vector2(r.x + r.width, r.y) })
                vh.AddVert(new UIVertex { position = p });
        }

        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            var cr = GetComponent<CanvasRenderer>();
            if (cr == null) return;
            if (fade != null) StopCoroutine(fade);
            fade = null;
            var from = cr.GetColor();
            if (!useAlpha) targetColor.a = from.a;
            if (duration <= 0f || !gameObject.activeInHierarchy) cr.SetColor(targetColor);
            else fade = StartCoroutine(Fade(cr, from, targetColor, duration, ignoreTimeScale));
        }

        IEnumerator Fade(CanvasRenderer cr, Color from, Color to, float duration, bool ignoreTimeScale)
        {
            for (float t = 0f; t < duration; t += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime)
            {
                cr.SetColor(Color.Lerp(from, to, t / duration));
                yield return null;
            }
            cr.SetColor(to);
        }
    }
}
