/*
 * A full-screen blur effect whose shader gets a tint and a blur strength, both faded by the
 * color's alpha.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeVel.UI
{
	public class MenuEffectBlur : MenuScreenEffectBase 
	{
		protected float intensity = 0;

		public float Intensity {
			get { return intensity; }
			set { intensity = value; UpdateMaterial(); }
		}

		protected override void UpdateMaterial()
		{
			base.UpdateMaterial();

			if (material == null)
				return;

			material.SetColor("_Color", Color.Lerp(Color.white, color, color.a));

			// For example, intensity 2 with alpha 0.5 sends 1.
			material.SetFloat("_Intensity", intensity * color.a);
		}
	}
}
