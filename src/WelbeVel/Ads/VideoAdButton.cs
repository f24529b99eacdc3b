/*
 * Gates rewarded video ads behind a fixed number of timed slots, each stored as a UTC tick count
 * after which it is free again. A click needs a successful time check from TimeEvents first;
 * without one it forces a check, and TimeResult finishes the click. Watching an ad claims the
 * first free slot for WaitTime and saves it, while Update drives the countdown fill for the slot
 * that frees soonest.
 */
using WelbeVel.TimeTools;
using WelbeVel.UI;
using WelbeVel.Serialize;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

namespace WelbeVel.Ads
{
	public abstract partial class VideoAdButton : MonoBehaviour
	{
		public Text FreeCardsNotificationText;
		public GameObject NotificationIcon;
		public Image Timer;
		public WelbeVel.TimeHelper.TimeInfo WaitTime;
		public int TotalSlots;

		private UIButton button;
		private HourCheckResult timeResult;
		private long[] freeSlots;
		private int nextAvailableSlot = -1;
		private System.DateTime currentTime;
		private bool forceTimeUpdate;
		private float timeCount;

		protected abstract void GetReward();

		protected virtual void Start()
		{
			timeResult = TimeEvents.GetLastTimeCheck();

			button = GetComponent<UIButton>();

			Load();

			button.onClick.AddListener(ButtonClick);
		}

		protected virtual void OnEnable()
		{
			timeResult = TimeEvents.GetLastTimeCheck();
			TimeEvents.OnCheckResult += TimeResult;
		}

		protected virtual void OnDisable()
		{
			TimeEvents.OnCheckResult -= TimeResult;
		}

		public void UpdateFreeCardsNotification(bool active = true)
		{
			if (active) nextAvailableSlot = GetNextAvailableSlot();

			int free = GetTotalAvailableSlots();

			// With active false the counter shows 0 and nextAvailableSlot keeps its old value;
			// interactivity follows the latest time check, not this argument.
			if (FreeCardsNotificationText != null) FreeCardsNotificationText.text = !active ? "0" : free.ToString();

			if (TimeEvents.GetLastTimeCheck().TimeSuccesfullChecked)
			{
				button.Interactable = free == 0 ? false : true;
				if (NotificationIcon != null) NotificationIcon.SetActive(true);
			} else
			{
				button.Interactable = true;

				if (NotificationIcon != null) NotificationIcon.SetActive(false);
			} 
		}

		public int GetTotalAvailableSlots ()
		{
			int slots = 0;

			// A slot is free once its stored tick is in the past, so a fresh array of zeros makes
			// every slot free.
			foreach (long i in freeSlots)
				if (i < TimeEvents.CurrentUTCTime.Ticks) slots++;

			return slots;
		}

		/// <summary>
		/// Gives the still-locked slot that unlocks earliest, or -1 when none is locked, which
		/// hides the timer in Update. Ticks {past, now+5m, now+2m} give index 2.
		/// </summary>
		protected int GetNextAvailableSlot()
		{
			long best = long.MaxValue;
			int index = -1;

			for (int i = 0; i < freeSlots.Length; i++)
			{
				if (freeSlots[i] > currentTime.Ticks && freeSlots[i] < best)
				{
					best = freeSlots[i];
					index = i;
				}
			}

			return index;
		}

		protected int GetFreeSlot()
		{
			for (int i = 0; i < freeSlots.Length; i++)
				if (freeSlots[i] < currentTime.Ticks)
					return i;

			return -1;
		}

		protected bool RegisterSlot()
		{
			var slot = GetFreeSlot();
			if (slot == -1) return false;

			// Locks the slot until now plus WaitTime; it is saved before the counter is refreshed.
			freeSlots[slot] = currentTime.Add(WaitTime.GetTimeSpan()).Ticks;

			Save();
			UpdateFreeCardsNotification(true);

			return true;
		}

		protected void TryToShowVideoAd ()
		{
			if (GetTotalAvailableSlots() == 0)
			{
				var message = ScriptLocalization.Get("Messages/Video Ad Error");

				if (string.IsNullOrEmpty(message)) message = "Unable to show a video ad";

				var error = ScriptLocalization.Get("Messages/Error Title");

				if (string.IsNullOrEmpty(error)) error = "Error";

				MenuManager.Instance.MessageBox(message, error, MessageType.Okay);

				UpdateFreeCardsNotification(true);
				return;
			}

			VideoAdHandler.Instance.ShowRewardVideo(() => {
				RegisterSlot();
				GetReward();
			});
		}

		protected virtual void Load()
		{
			// When deserializing gives null, TotalSlots zeroed entries are used, all of them free.
			freeSlots = SerializeToString.XmlDeserializeFromString<long[]>(SecurePlayerPrefs.GetString("FreeCardVideoAdCount", string.Empty)) ?? new long[TotalSlots];

			UpdateFreeCardsNotification(true);
		}

		protected virtual void Save()
		{
			SecurePlayerPrefs.SetString("FreeCardVideoAdCount", SerializeToString.XmlSerializeToString(freeSlots));
			ZPlayerPrefs.Save();
		}

		protected virtual void ButtonClick()
		{
			// Without a successful time check the click only requests one; forceTimeUpdate tells
			// TimeResult to finish this click when the answer comes.
			if (timeResult == null || !timeResult.TimeSuccesfullChecked)
			{
				forceTimeUpdate = true;
				TimeEvents.ForceTimeCheck();
			} else
			{
				TryToShowVideoAd();
			}
		}

		protected void Update()
		{
			timeCount += Time.deltaTime;

			if (timeResult != null)
			{
				currentTime = TimeEvents.CurrentUTCTime;

				if (nextAvailableSlot != -1)
				{
					long freeinTime = freeSlots[nextAvailableSlot] - currentTime.Ticks;

					// Remaining time over WaitTime, clamped to 0..1: 15 minutes left of 60 gives a
					// fill of 0.25.
					if (Timer != null) Timer.fillAmount = Mathf.Clamp(freeinTime, 0, WaitTime.GetTimeSpan().Ticks) / WaitTime.GetTimeSpan().Ticks;

					if (freeSlots[nextAvailableSlot] < currentTime.Ticks)
					{
						if (Timer != null) Timer.gameObject.SetActive(false);
						UpdateFreeCardsNotification(true);
					}
					else if (Timer != null) Timer.gameObject.SetActive(true);
				} else
				{
					if (Timer != null) Timer.gameObject.SetActive(false);
				}
			}
		}

		protected void TimeResult(HourCheckResult Result)
		{
			if (Result.TimeSuccesfullChecked)
			{
				timeResult = Result;

				timeCount = 0;
				UpdateFreeCardsNotification(true);
			} else
			{
				// A failed check blanks the counter only when no earlier good result is held.
				if (timeResult == null) UpdateFreeCardsNotification(false);
			}

			if (forceTimeUpdate)
			{
				forceTimeUpdate = false;

				if (Result.TimeSuccesfullChecked)
				{
					TryToShowVideoAd();
				} else
				{
					var message = ScriptLocalization.Get("Messages/Video Ad Error");

					if (string.IsNullOrEmpty(message)) message = "Unable to show a video ad";

					var error = ScriptLocalization.Get("Messages/Error Title");

					if (string.IsNullOrEmpty(error)) error = "Error";

					MenuManager.Instance.MessageBox(message, error, MessageType.Okay);
				}
			}
		}
	}
}
