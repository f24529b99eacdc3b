/*
 * A full-screen vignette that eases its intensity through a cubic curve and sends the shader a
 * value that rises steeply as intensity nears 1.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeVel.UI
{
	public class MenuEffectVignetting : MenuScreenEffectBase 
	{
		protected  float intensity = 0;

		public virtual float Intensity {
			get { return intensity; }
			set { intensity = value; UpdateMaterial(); }
		}

		protected override void OnDisable()
		{
			base.OnDisable();
			
			if (m_Material != null)
				DestroyImmediate(m_Material);
		}

		protected  float EaseOut(float t, float b, float c, float d ) {
			return c * ((t=t/d-1)*t*t + 1) + b;
		}

		protected override void UpdateMaterial()
		{
			base.UpdateMaterial();
			
			if (material == null)
				return;

		
		float ease = EaseOut(intensity, 0, 1, 1);
			
			material.SetColor("_Color", color);
			
			
			// With ease = (intensity - 1)^3 + 1, intensity 0 sends 0, and 0.5 gives ease 0.875 and
			// sends 7; at 1 the float division by zero gives infinity.
			material.SetFloat("_Intensity", (1f/(1f- ease))-1f);
		
		
	
		
		}
	}
}
