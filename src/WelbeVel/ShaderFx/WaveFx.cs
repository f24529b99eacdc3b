/*
 * Drives a wave shader material. Setters write _wave_Settings, _Color, _scale and _timeSpeed,
 * skipping the write when no material is set. Each tween method animates one property through
 * DOVirtual.Float and keeps its tween in one field, so starting a new tween of that kind kills the
 * previous one. Reset kills every tween and restores the default values, and Awake calls it.
 */
using UnityEngine;
using DG.Tweening;

namespace WelbeVel.ShaderFx
{
	public partial class WaveFx : MonoBehaviour
	{
		public Material WaveMaterial;
		public Vector3 DefaultWaveColor;
		public Color DefaultBackground;
		public float DefaultScale;
		public float DefaultSpeed;
		public float DefaultAlpha;

		/// <summary>
		/// The colour and the alpha are stored apart and multiplied only when written, so each can
		/// change without losing the other.
		/// </summary>
		private Vector3 waveColor;
		private float waveAlpha;
		private Tween backgroundTween;
		private Tween fadeTween;
		private Tween colorTween;
		private Tween scaleTween;
		private Tween speedTween;
		private Tween alphaTween;

		/// <summary>
		/// With no material this returns before storing the alpha, whereas SetColor stores its
		/// colour anyway.
		/// </summary>
		public void SetAlpha(float value)
		{
			if (WaveMaterial == null)
				return;

			waveAlpha = value;

			// Example: colour (1, 0.5, 0) at alpha 0.5 writes (0.5, 0.25, 0).
			WaveMaterial.SetVector("_wave_Settings", waveColor * value);
		}

		public void SetColor(Vector3 color)
		{
			waveColor = color;

			if (WaveMaterial != null)
				WaveMaterial.SetVector("_wave_Settings", waveColor * waveAlpha);
		}

		public void SetBackgroundColor(Color color)
		{
			if (WaveMaterial != null)
				WaveMaterial.SetColor("_Color", color);
		}

		public void SetScale(float value)
		{
			if (WaveMaterial != null)
				WaveMaterial.SetFloat("_scale", value);
		}

		public void SetSpeed(float value)
		{
			if (WaveMaterial != null)
				WaveMaterial.SetFloat("_timeSpeed", value);
		}


		public Tween TweenBackground(Color from, Color to, float duration)
		{
			if (backgroundTween != null)
				backgroundTween.Kill();

			// The tween runs 0→1 and lerps between the captured from and to colours.
			backgroundTween = DOVirtual.Float(0, 1, duration, (fade) =>
			{
				Color newColor = Color.Lerp(from, to, fade);
				SetBackgroundColor(newColor);
			});

			return backgroundTween;
		}

		public Tween Fade(float to, float duration)
		{
			if (fadeTween != null)
				fadeTween.Kill();

			fadeTween = DOVirtual.Float(0, 1, duration, (fade) =>
			{
				if (WaveMaterial != null)
				{
				   
					// The current colour is read again every frame and lerped toward a copy with
					// alpha set to the target, so the fade starts from wherever _Color is; at fade
					// 1 the alpha is exactly the target.
					Color color = WaveMaterial.GetColor("_Color");
					Color newColor = color;
					newColor.a = to;

					WaveMaterial.SetColor("_Color", Color.Lerp(color, newColor, fade));
				}
			});

			fadeTween.OnComplete(() =>
			{
				fadeTween.Kill();
			});

			return fadeTween;
		}

		public Tween TweenColor(Vector3 from, Vector3 to, float duration)
		{
			if (colorTween != null)
				colorTween.Kill();

			colorTween = DOVirtual.Float(0, 1, duration, (fade) =>
			{
				Vector3 newColor =  Vector3.Lerp(from, to, fade);
				SetColor(newColor);
			});

			return colorTween;
		}

		public Tween TweenScale(float to, float duration)
		{
			if (scaleTween != null)
				scaleTween.Kill();

			// Without a material the tween starts from 0; otherwise it starts from the material's
			// current _scale.
			float from = 0;

			if (WaveMaterial != null)
				from = WaveMaterial.GetFloat("_scale");

			scaleTween = DOVirtual.Float(from, to, duration, (fade) =>
			{
				SetScale(fade);
			});

			return scaleTween;
		}

		public Tween TweenScale(float from, float to, float duration)
		{
			if (scaleTween != null)
				scaleTween.Kill();

			scaleTween = DOVirtual.Float(from, to, duration, (fade) =>
			{
				SetScale(fade);
			});

			return scaleTween;
		}

		public Tween TweenSpeed(float from, float to, float duration)
		{
			if (speedTween != null)
				speedTween.Kill();

			speedTween = DOVirtual.Float(from, to, duration, (fade) =>
			{
				SetSpeed(fade);
			});

			return speedTween;
		}

		public Tween FadeAlpha(float to, float duration)
		{
			if (alphaTween != null)
				alphaTween.Kill();

			// This starts from the stored waveAlpha, while TweenAlpha takes an explicit start;
			// both share alphaTween, so either one cancels the other.
			alphaTween = DOVirtual.Float(waveAlpha, to, duration, (fade) =>
			{
				SetAlpha(fade);
			});

			return alphaTween;
		}

		public Tween TweenAlpha(float from, float to, float duration)
		{
			if (alphaTween != null)
				alphaTween.Kill();

			alphaTween = DOVirtual.Float(from, to, duration, (fade) =>
			{
				SetAlpha(fade);
			});

			return alphaTween;
		}

		public void Reset()
		{
			// Tweens are killed first so none can overwrite the defaults afterwards.
			if (fadeTween != null)
				fadeTween.Kill();

			if (backgroundTween != null)
				backgroundTween.Kill();

			if (colorTween != null)
				colorTween.Kill();

			if (scaleTween != null)
				scaleTween.Kill();

			if (speedTween != null)
				speedTween.Kill();

			if (alphaTween != null)
				alphaTween.Kill();

			// SetColor runs before SetAlpha, so the final write is the default colour times the
			// default alpha.
			SetColor(DefaultWaveColor);
			SetBackgroundColor(DefaultBackground);
			SetScale(DefaultScale);
			SetSpeed(DefaultSpeed);
			SetAlpha(DefaultAlpha);
		}

		public void Awake()
		{
			Reset();
		}
	}
}
