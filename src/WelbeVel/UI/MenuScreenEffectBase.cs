/*
 * Base for full-screen menu effects drawn as UI Graphics. The material is built lazily from
 * Shader, kept out of saved scenes, destroyed on disable and rebuilt on the next access.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeVel.UI
{
	public abstract class MenuScreenEffectBase : UnityEngine.UI.Graphic
	{
		public Shader Shader;

		public override Material material {
			get { 
				
				if (m_Material == null) {
					m_Material = new Material(Shader);
					m_Material.hideFlags = HideFlags.DontSave;
				}
				
				return m_Material;
			}
		}
		
		protected override void OnDisable() {
			base.OnDisable();
			
			if (m_Material != null)
				DestroyImmediate(m_Material);
		}

		/// <summary>
		/// Anchors from zero to one with a zero sizeDelta stretch the rect over its whole parent;
		/// the method does nothing without a RectTransform.
		/// </summary>
		public void FillScreen()
		{
			if (rectTransform == null)
				return;
			
			rectTransform.localScale = Vector3.one;
			rectTransform.localRotation = Quaternion.identity;
			rectTransform.anchorMin = Vector2.zero;
			rectTransform.anchorMax = Vector2.one;
			rectTransform.pivot = Vector2.zero;
			rectTransform.sizeDelta = Vector2.zero;
			rectTransform.anchoredPosition = Vector2.zero;
			
			rectTransform.anchoredPosition3D = Vector3.zero;
		}
	}
	
}
