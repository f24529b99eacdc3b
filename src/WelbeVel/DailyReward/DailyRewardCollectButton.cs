/*
 * Drives one daily reward button through the Locked, UnLocked and Collected states. Each state
 * swaps one of three child objects, plays an animator clip, and shows the claim button or the
 * cross. Clicks from every UIButton in Buttons reach OnButtonClick, which raises OnClick only
 * while the reward is unlocked. The DOTween delays and fades are set to ignore time scale, so they
 * still run while the game is paused.
 */
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using WelbeVel.UI;

namespace WelbeVel.DailyReward
{
	public partial class DailyRewardCollectButton : MonoBehaviour
	{
		[SerializeField] private GameObject close;
		[SerializeField] private GameObject open;
		[SerializeField] private GameObject done;
		public Image Glow;
		public UIButton[] Buttons;
		public Animator Animator;
		public GameObject ClaimButton;
		public Image Cross;
		public Text ItemAmountText;
		public Text ItemNameText;
		public Text DayText;
		public Image[] Icons;

		public event System.Action OnClick;

		private RewardState _currentState = RewardState.None;
		private Tween _animTween;
		private Tween _glowTween;

		/// <summary>
		/// Guard used by Close, Open and Done: if any of the three child objects is unassigned, all
		/// three do nothing.
		/// </summary>
		private bool Check()
		{
			return !(this.close == null) && !(this.open == null) && !(this.done == null);
		}

		/// <summary>
		/// RewardState.None matches no case, so it leaves the child objects as they are.
		/// </summary>
		private void Change(RewardState state)
		{
			switch (state)
			{
			case RewardState.Locked:
				this.Close();
				break;
			case RewardState.UnLocked:
				this.Open();
				break;
			case RewardState.Collected:
				this.Done();
				break;
			}
		}

		private void Close()
		{
			if (!this.Check())
			{
				return;
			}
			this.close.SetActive(true);
			this.open.SetActive(false);
			this.done.SetActive(false);
		}

		private void Open()
		{
			if (!this.Check())
			{
				return;
			}
			this.close.SetActive(false);
			this.open.SetActive(true);
			this.done.SetActive(false);
		}

		private void Done()
		{
			if (!this.Check())
			{
				return;
			}
			this.close.SetActive(false);
			this.open.SetActive(false);
			this.done.SetActive(true);
		}

		public float UnlockDelay { get; set; }

		public RewardState CurrentState
		{
			get
			{
				return this._currentState;
			}
		}

		public int ButtonIndex { get; set; }

		protected virtual void OnEnable()
		{
			if (this.Glow != null)
			{
				this.Glow.gameObject.SetActive(false);
			}
			foreach (UIButton uibutton in this.Buttons)
			{
				if (uibutton != null)
				{
					// Adding here and removing in OnDisable keeps one listener per button for each
					// enable cycle.
					uibutton.onClick.AddListener(new UnityAction(this.OnButtonClick));
				}
			}
		}

		protected virtual void OnDisable()
		{
			foreach (UIButton uibutton in this.Buttons)
			{
				if (uibutton != null)
				{
					uibutton.onClick.RemoveListener(new UnityAction(this.OnButtonClick));
				}
			}
			// Resetting to None makes the next Setstate call after re-enabling apply in full, even
			// for the same state as before.
			this._currentState = RewardState.None;
		}

		/// <summary>
		/// Returns early when the state is unchanged, so repeated calls do not restart the
		/// animation.
		/// </summary>
		public void Setstate(RewardState state)
		{
			if (this._currentState == state)
			{
				return;
			}
			this.Change(state);
			if (this._animTween != null)
			{
				this._animTween.Kill(false);
			}
			this.Animator.StopPlayback();
			switch (state)
			{
			case RewardState.Locked:
				this.Animator.Play("LockedButtonAnim", -1, 0f);
				break;
			case RewardState.UnLocked:
				this.Animator.Play("LockedButtonAnim", -1, 0f);
				// The button first plays its locked clip, then switches to "Unlock" after
				// UnlockDelay seconds, timed independently of time scale.
				DOVirtual.DelayedCall(this.UnlockDelay, delegate
				{
					this.Animator.Play("Unlock", -1, 0f);
				}, true).SetUpdate(true);
				break;
			case RewardState.Collected:
				this.Animator.Play("CollectedButtonAnim", -1, 0f);
				break;
			}
			// Staggers the buttons' animations: a ButtonIndex of 3 gives an offset of 0.6.
			this.Animator.SetFloat("AnimOffset", this.ButtonIndex * 0.2f);
			if (this.ClaimButton != null)
			{
				this.ClaimButton.SetActive(state == RewardState.UnLocked);
			}
			if (this.Cross != null)
			{
				this.Cross.gameObject.SetActive(state == RewardState.Collected);
			}
			this._currentState = state;
		}

		/// <summary>
		/// Fades the glow from alpha 0 to 0.7 over 0.1 s, then back to 0 over 0.75 s, and hides it;
		/// a new call cancels the fade that is running.
		/// </summary>
		public void PlayGlowEffect()
		{
			if (this.Glow == null)
			{
				return;
			}
			if (this._glowTween != null)
			{
				this._glowTween.Kill(false);
			}
			this.Glow.gameObject.SetActive(true);
			this.Glow.color = new Color(1f, 1f, 1f, 0f);
			this._glowTween = this.Glow.DOFade(0.7f, 0.1f).OnComplete(delegate
			{
				this._glowTween = this.Glow.DOFade(0f, 0.75f).OnComplete(delegate
				{
					this.Glow.gameObject.SetActive(false);
				}).SetUpdate(true);
			}).SetUpdate(true);
		}

		public void SetItemAmountText(string value)
		{
			if (this.ItemAmountText != null)
			{
				this.ItemAmountText.text = value;
			}
		}

		public void SetName(string value)
		{
			if (this.ItemNameText != null)
			{
				this.ItemNameText.text = value;
			}
		}

		public void SetIcon(Sprite icon, float scale = 1f)
		{
			foreach (Image image in this.Icons)
			{
				if (image != null)
				{
					Debug.Log("logo name: " + icon.name);
					image.sprite = icon;
				}
			}
		}

		public void SetDay(int value)
		{
			if (this.DayText != null)
			{
				// Localized "Daily Rewards/Day Button" term, a space, then the day number.
				this.DayText.text = ScriptLocalization.Get("Daily Rewards/Day Button") + " " + value;
			}
		}

		/// <summary>
		/// Clicks do nothing unless the button is unlocked and something has subscribed to OnClick.
		/// </summary>
		protected void OnButtonClick()
		{
			if (this.CurrentState == RewardState.UnLocked && this.OnClick != null)
			{
				this.PlayGlowEffect();
				this.Animator.SetTrigger("Claim");
				this.OnClick.Invoke();
			}
		}
	}
}
