/*
 * Fades every Graphic to StartColor after a StartFade delay, then to EndColor after an EndFade
 * delay, and then deactivates the GameObject. Disabling, including that final deactivation, kills
 * all tracked tweens.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

namespace WelbeVel.Effects
{
	public partial class FadeInFadeOutImage : MonoBehaviour
	{
		public Graphic[] Graphics;
		public Color StartColor;
		public float StartFade;
		public float StartFadeDuration;
		public Ease StartEase;
		public Color EndColor;
		public float EndFade;
		public float EndFadeDuration;
		public Ease EndEase;

		private List<Tween> tweens = new List<Tween>();

		protected virtual void OnEnable()
		{
			// The list is cleared only here, so it holds the tweens of the current enable cycle.
			tweens.Clear();

			for(int i = 0; i < Graphics.Length; i++)
			{
				Tween tween = Graphics[i].DOColor(StartColor, StartFadeDuration).SetEase(StartEase).SetDelay(StartFade);
				// Each graphic's start tween completes on its own, so with two graphics
				// OnStartFadeComplete runs twice and queues four end tweens.
				tween.OnComplete(OnStartFadeComplete);

				tweens.Add(tween);
			}
		}

		protected virtual void OnStartFadeComplete()
		{
			for (int i = 0; i < Graphics.Length; i++)
			{
				Tween tween = Graphics[i].DOColor(EndColor, EndFadeDuration).SetEase(EndEase).SetDelay(EndFade);
				// Deactivating triggers OnDisable, which kills any tweens still running.
				tween.OnComplete(()=> gameObject.SetActive(false));

				tweens.Add(tween);
			}
		}
        
		protected virtual void OnDisable()
		{
			foreach (Tween item in tweens)
			{
				if (item != null)
					item.Kill();
			}
		}
	}
}
