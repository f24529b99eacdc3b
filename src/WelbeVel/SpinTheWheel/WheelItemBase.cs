/*
 * Abstract base for a wheel segment. It holds the prize settings, the display text and the win
 * highlight, and subclasses supply GetReward and may override SetValue and the text. Awake records
 * the overlay's colour and hides it. PlayWinningEffect fades the overlay in and scales the image
 * up, and ResetEffect returns both over 1 s; all tweens run on unscaled time.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Audio;
using DG.Tweening;
using I2.Loc;

namespace WelbeVel.SpinTheWheel
{
	public abstract partial class WheelItemBase : MonoBehaviour
	{
		public string LocalisedID;
		/// <summary>
		/// Weight for SpinTheWheelBase's roll; it is truncated to int there, so fractions are lost.
		/// </summary>
		public float ChancesOfWinning;
		public int Amount;
		/// <summary>
		/// Multiplier that subclasses apply in SetValue.
		/// </summary>
		public int Modifier;
		public Image WinningItem;
		public Image Overlay;
		public float OverlayDuration;
		public Ease OverlayEase;
		public float StartScale;
		public float EndScale;
		public float ScaleDuration;
		public AudioClip WinningSound;
		[SerializeField] protected string singleItemName;
		[SerializeField] protected Text itemNameText;
		[SerializeField] protected Ease scaleEase;

		protected Color overlayColorOn;
		protected Color overlayColorOff;
		/// <summary>
		/// Set only when Awake found an Overlay, so ResetEffect never fades to a colour that was
		/// never recorded.
		/// </summary>
		protected bool ColorInitalized;
		/// <summary>
		/// Slot 0 holds the overlay colour tween and slot 1 the scale tween.
		/// </summary>
		protected Tweener[] tweeners = new Tweener[2];

		public abstract void GetReward();

		/// <summary>
		/// Localised text when LocalisedID is set, otherwise the serialized singleItemName.
		/// </summary>
		public virtual string PopupMessage { get
			{
				if(!string.IsNullOrEmpty(LocalisedID))
					return ScriptLocalization.Get(LocalisedID);
				return this.singleItemName;
			} }

		public virtual string ItemName { get
			{

				if(!string.IsNullOrEmpty(LocalisedID))
					{
						Debug.Log("Return localised text");
						return ScriptLocalization.Get(LocalisedID);
					}
				
					Debug.Log("LocalisedID is: " + LocalisedID );
					return this.singleItemName;
			 } }

		protected virtual void Awake()
		{
			if (Overlay != null)
			{
				overlayColorOn = Overlay.color;
				// RGB is kept and alpha set to 0, so the highlight changes opacity only.
				overlayColorOff = new Color(Overlay.color.r, Overlay.color.g, Overlay.color.b, 0);

				Overlay.color = overlayColorOff;

				ColorInitalized = true;
			}

			if (WinningItem != null)
				WinningItem.transform.localScale = Vector3.one * StartScale;
		}

		protected virtual void OnEnable()
		{
		}

		protected virtual void OnDisable()
		{
		}

		protected void OnLanguageChanged()
		{
			if (itemNameText != null)
				itemNameText.text = ItemName;
		}

		public virtual void PlayWinningEffect()
		{
			if(Overlay!=null)
				tweeners[0] = Overlay.DOColor(overlayColorOn, OverlayDuration).SetEase(OverlayEase).SetUpdate(true);

			// The previous scale tween is killed so two scale tweens never fight over the
			// transform.
			if (tweeners[1] != null)
				tweeners[1].Kill();

			if (WinningItem != null)
				tweeners[1] = WinningItem.transform.DOScale(EndScale, ScaleDuration).SetEase(scaleEase).SetUpdate(true);

			// Plays the win sound as a UI sound through the shared audio manager.
			Singleton<AudioManager>.Instance.PlayOneShot(WinningSound, 1, SoundType.UI, 1);
		}

		public virtual void ResetEffect()
		{
			// Both running tweens are killed before the reverse tweens start, so the reverse is
			// not overridden.
			foreach (Tweener item in tweeners)
			{
				if (item != null)
					item.Kill();
			}

			if (Overlay != null && ColorInitalized)
				tweeners[0] = Overlay.DOColor(overlayColorOff, 1).SetUpdate(true);

			if (WinningItem != null)
				tweeners[1] = WinningItem.transform.DOScale(StartScale, 1).SetUpdate(true);
		}


		/// <summary>
		/// The default ignores the value; subclasses whose prize scales override it.
		/// </summary>
		public virtual void SetValue(float value)
		{

		}
	}
}
