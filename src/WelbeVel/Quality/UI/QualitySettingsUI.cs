/*
 * Binds two UI sliders to QualityManager while the panel is enabled. OnEnable loads the current
 * values into the sliders and then subscribes, each change writes back and plays a UI click, and
 * OnDisable unsubscribes and saves. The texture slider runs opposite to the stored value.
 */
using UnityEngine;
using WelbeVel.Quality;
using UnityEngine.UI;

namespace WelbeVel.Quality.UI
{
	public partial class QualitySettingsUI : MonoBehaviour
	{
		public Slider AntiAliasingSilder;
		public Slider TextureQuality;
		public AudioClip ButtonSound;

		protected virtual void OnEnable()
		{
			if (AntiAliasingSilder != null)
			{
				AntiAliasingSilder.value = QualityManager.AntiAliasing;
				AntiAliasingSilder.onValueChanged.AddListener(OnAntiAliasingSilderChanged);
			}
			if (TextureQuality != null)
			{
				// Mirror mapping: with maxValue 3, a stored quality of 0 shows as 3 and 2 shows as
				// 1, and the same formula maps it back in the handler. Setting the value before
				// AddListener keeps the click sound from playing on open.
				TextureQuality.value = Mathf.Abs(Mathf.RoundToInt(QualityManager.TextureQuality) - Mathf.RoundToInt(TextureQuality.maxValue));
				TextureQuality.onValueChanged.AddListener(OnTextureQualityChanged);
			}
		}

		protected virtual void OnDisable()
		{
			if (AntiAliasingSilder != null) AntiAliasingSilder.onValueChanged.RemoveListener(OnAntiAliasingSilderChanged);
			if (TextureQuality != null) TextureQuality.onValueChanged.RemoveListener(OnTextureQualityChanged);

			QualityManager.Save();
		}

		protected void OnAntiAliasingSilderChanged(float value)
		{
			QualityManager.AntiAliasing = Mathf.RoundToInt(value);
			WelbeVel.Singleton<WelbeVel.Audio.AudioManager>.Instance.PlayOneShot(ButtonSound, 1f, WelbeVel.Audio.SoundType.UI, 1f);
		}

		protected void OnTextureQualityChanged(float value)
		{
			QualityManager.TextureQuality = Mathf.Abs(Mathf.RoundToInt(value) - Mathf.RoundToInt(TextureQuality.maxValue));
			WelbeVel.Singleton<WelbeVel.Audio.AudioManager>.Instance.PlayOneShot(ButtonSound, 1f, WelbeVel.Audio.SoundType.UI, 1f);
		}
	}
}
