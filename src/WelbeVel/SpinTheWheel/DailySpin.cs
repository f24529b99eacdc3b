/*
 * Runs one prize wheel. A click picks a prize and a DOTween rotation spins the wheel many turns to
 * land inside that prize's slice. When the spin completes, the prize is granted, one spin is used
 * up, progress is saved and listeners are told. Spin counts, saving and item generation come from
 * SpinTheWheelBase; this class adds the animation, sound, effects and button state. Disabling the
 * component stops effects and tweens, saves spins and reports how many spins were made since
 * Awake.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using WelbeVel.Analytics;

namespace WelbeVel.SpinTheWheel
{
	/// <summary>
	/// Daily spin that spins per day this makes use of the DOTween library
	/// </summary>
	[RequireComponent(typeof(AudioSource))]
	public partial class DailySpin : SpinTheWheelBase
	{
		public GameObject Wheel;
		public Image WheelImage;
		public WelbeVel.UI.UIButton SpinButton;
		public Text SpinCounterText;
		public GameObject SpinEffect;
		public WelbeVel.Effects.TextShakeEffect TextShakeEffect;
		public WelbeVel.ShaderFx.WaveFx WaveFx;
		public AudioClip StartWheelSound;
		public float StartScale;
		public float EndScale;
		public float duration;
		public bool UseAnimationCurve;
		public AnimationCurve SpinCurve;
		public Ease EaseType;
		public bool DebugWheel;
		public int CurrentItem;

		public event Action SpinWheelStarted;
		public Action SpinWheelComplete;
		public Action<DailySpin> OnSpinComplete;

		protected int totalSpins;
		protected int spinCounter;
		protected Tween[] wheeltween;
		protected AudioSource audioSource;

		/// <summary>
		/// Width of each slice in degrees; 8 items give 45.
		/// </summary>
		public float ItemAngle { 
			get {
				return 360.0f / WheelItems.Length;
			}
		}

		/// <summary>
		/// Defaults are 60 full turns per spin, a resting scale of 0.9, and slots for five tweens.
		/// </summary>
		public DailySpin() : base()
		{
			totalSpins = 60;
			this.StartScale = 0.9f;
			this.EndScale = 1.3f;
			wheeltween = new Tween[5];
		}

		protected override void Awake()
		{
			base.Awake();
			// spinCounter is zeroed only here, so the count reported on disable keeps adding up
			// across enable and disable cycles.
			spinCounter = 0;
			if (SpinButton != null)
				SpinButton.onClick.AddListener(SpinWheel);

			audioSource = GetComponent<AudioSource>();
			audioSource.clip = StartWheelSound;

            // Initialize objects to Certain states on Start game
            if (Wheel != null)
            {
                Wheel.transform.localScale = Vector3.one * StartScale;
                // Random start angle. The integer Range excludes its upper bound, so the angle is
                // 2 to 357 degrees.
                Wheel.transform.eulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(2, 358));
            }
            else
                Debug.LogError("Wheel GameObject is missing");

            if (SpinEffect != null)
                SpinEffect.SetActive(false);


            if (TextShakeEffect != null)
				TextShakeEffect.gameObject.SetActive(false);
		}

		protected override void SpinChanged()
		{
			base.SpinChanged();
			// Refreshes the counter label and allows spinning only while SpinCount is above zero.
			if(SpinCounterText!=null)
				SpinCounterText.text = SpinCount.ToString();

			if(SpinButton != null)
				SpinButton.Interactable = SpinCount > 0;
		}

		protected virtual void OnEnable()
		{
			// Refreshes the counter and button each time the wheel is shown.
			SpinChanged();
		}

		protected virtual void OnDisable()
		{
			// Effects and tweens stop first; then the completion event fires, spins are saved and
			// the analytics count is sent.
			Reset();
			if (SpinWheelComplete != null)
				SpinWheelComplete();

            SaveSpin();

			AnalyticsManager.CreateEvent("DailySpin", "Spun " + spinCounter + " times in a row");
		}

		protected override void ItemClaimed(int item)
		{
			// Uses up one spin, keeps the won item as the last, resets _generateItem to -1 and saves.
			_spinCount--;
			_lastGenerateItem = item;
			_generateItem = -1;
			Save();
		}

		/// <summary>
		/// Call this function to start spinning the wheel if you are using the SpinWheel button
		/// set it as the onClick event in the Inspector
		/// </summary>
		public virtual void SpinWheel()
		{
			// A disabled wheel ignores clicks. ChangeSpinType toggles enabled, so only the current
			// wheel responds.
			if (!enabled)
				return;

            if (Wheel == null)
            {
                Debug.LogWarning("Wheel GameObject is missing");
                return;
            }

            ResetAllItemEffects();

            if (SpinButton != null)
                SpinButton.Interactable = false;

            // Generate outcome
            if (!DebugWheel)
                CurrentItem = GetGenerateItem();

            // The target lands inside the chosen slice, and 60 full turns are subtracted so the
            // FastBeyond360 tween spins the whole distance. Example with 8 items, item 3 and a
            // random 15: 135 + 15 = 150, and 150 - 21600 = -21450, which ends in the same pose as
            // 150.
            float angleToRotate = (ItemAngle * CurrentItem) + UnityEngine.Random.Range(0, ItemAngle);
            angleToRotate -= 360 * totalSpins;

            PlaySpinEffect(angleToRotate);

            if (WaveFx != null)
            {
                WaveFx.Fade(1.0f, 100.0f).SetUpdate(true);
                WaveFx.FadeAlpha(1.0f, 5.0f).SetDelay(2.0f).SetUpdate(true);
            }

            audioSource.Play();

            if (SpinWheelStarted != null)
                SpinWheelStarted();

            spinCounter++;

        }

        protected void TweenWheelToMidPoint()
        {
            // Settles on the centre of the won slice after a one-second pause. Item 3 of 8 gives
            // 135 + 22.5 = 157.5 degrees. It is stored in wheeltween[0], so Reset can kill it.
            float angleToRotate = (ItemAngle * CurrentItem) + ItemAngle / 2;


            wheeltween[0] = Wheel.transform.DORotate(new Vector3(0, 0, angleToRotate), 1f);
            wheeltween[0].SetDelay(1f).SetUpdate(true);
        }

        protected virtual void PlaySpinEffect(float wheelAngle)
        {
            if (UseAnimationCurve)
                wheeltween[0] = Wheel.transform.DORotate(new Vector3(0, 0, wheelAngle), duration, RotateMode.FastBeyond360).SetEase(SpinCurve).OnComplete(OnSpinWheelComplete).SetUpdate(true);
            else
                wheeltween[0] = Wheel.transform.DORotate(new Vector3(0, 0, wheelAngle), duration, RotateMode.FastBeyond360).SetEase(EaseType).OnComplete(OnSpinWheelComplete).SetUpdate(true);
        }

        protected virtual void OnSpinOverDriveEffect(bool active)
        {
            if (SpinEffect != null)
                SpinEffect.SetActive(active);

            if (active)
                WaveFx.TweenScale(0.2f, 1.0f).SetUpdate(true);
            else
            {
                if (WaveFx != null)
                {
                    WaveFx.TweenScale(0.0f, 2.0f).SetUpdate(true);
                    WaveFx.Fade(WaveFx.DefaultBackground.a, 0.5f * 1000).SetUpdate(true);
                    WaveFx.FadeAlpha(0.0f, 2.0f).SetDelay(1f).SetUpdate(true);
                }
            }
        }

        /// <summary>
        /// The reward is granted and the spin used up before the listeners run, so
        /// SpinWheelComplete and OnSpinComplete see the new count. SpinChanged then turns the
        /// button back on if spins remain.
        /// </summary>
        protected virtual void OnSpinWheelComplete()
        {
            WheelItems[CurrentItem].PlayWinningEffect();
            WheelItems[CurrentItem].GetReward();

            if (TextShakeEffect != null)
            {
                TextShakeEffect.gameObject.SetActive(true);
                TextShakeEffect.SetTextValue(WheelItems[CurrentItem].PopupMessage);
            }

            TweenWheelToMidPoint();

            ItemClaimed(CurrentItem);

            if (SpinWheelComplete != null)
                SpinWheelComplete();

            Save();

            SpinChanged();

            if (OnSpinComplete != null)
                OnSpinComplete(this);
        }

        public void ResetAllItemEffects()
        {
            foreach (var item in WheelItems)
            {
                if (item != null)
                    item.ResetEffect();
            }
        }

        public override void Save(bool doSaveSpin = true)
		{
			base.Save();

            if (doSaveSpin)
                SaveSpin();
		}

		public override void Load(bool doLoadSpin = true)
		{
			base.Load();

            if (doLoadSpin)
                LoadSpin();
		}

		/// <summary>
		/// Returns the wheel to its idle look. Killing a tween without completing it skips its
		/// OnComplete, so a spin cut short by disabling never reaches OnSpinWheelComplete.
		/// </summary>
		protected void Reset()
		{
			if (SpinEffect != null)
				SpinEffect.SetActive(false);

			if (TextShakeEffect != null)
				TextShakeEffect.gameObject.SetActive(false);

			if (audioSource != null)
				audioSource.Stop();

			ResetAllItemEffects();

			Wheel.transform.localScale = Vector3.one * StartScale;
			WheelImage.color = Color.white;

			if (SpinButton != null)
				SpinButton.Interactable = SpinCount > 0;
			
			if (WaveFx != null)
				WaveFx.Reset();

			foreach (var tween in wheeltween)
			{
				if (tween != null)
					tween.Kill();
			}
		}
	}
}
