/*
 * Base wheel: keeps the spin count, grants one free spin per day based on protected UTC time, and
 * picks the prize with a weighted roll. A prize once chosen stays in _generateItem and is saved,
 * so reopening the wheel shows the same result until ItemClaimed clears it. Save and Load store
 * selection state and the next free-spin time; the spin count has its own SaveSpin and LoadSpin,
 * which subclasses can move to other keys.
 */
using UnityEngine;
using WelbeVel.TimeTools;
using System.Collections.Generic;
using System;

namespace WelbeVel.SpinTheWheel
{
	public partial class SpinTheWheelBase : MonoBehaviour
	{
		public WheelItemBase[] WheelItems;

		public event Action OnSpinChanged;

		/// <summary>
		/// Writes through SpinCount raise OnSpinChanged; direct writes to this field do not.
		/// </summary>
		protected int _spinCount;
		/// <summary>
		/// UTC ticks at which the next free spin is due; 0 means it is due now.
		/// </summary>
		protected long _NextFreeSpin;
		/// <summary>
		/// Index of the prize already chosen for the pending spin, or -1 for none.
		/// </summary>
		protected int _generateItem = -1;
		/// <summary>
		/// An item at this index has its weight cut to a third in GetGenerateItem.
		/// </summary>
		protected int _lastGenerateItem = -1;
		protected int _chancesOfWinningCurrentItem;

		public virtual int SpinCount
		{
			get { return _spinCount; }
			set
			{
				_spinCount = value;

				SpinChanged();
			}
		}

		protected virtual void Awake()
		{
			// Runs in Awake so saved state is loaded and any due daily spin is added before the
			// wheel is used.
			TryToAddFreeDailySpin();
		}

		public virtual void TryToAddFreeDailySpin()
		{
			Load();

			// The IsInvoking check keeps repeated calls from scheduling the 100 s check more than
			// once.
			if (!IsInvoking("TryToAddFreeDailySpinUpdate"))
				InvokeRepeating("TryToAddFreeDailySpinUpdate", 0.0f, 100.0f);

			TryToAddFreeDailySpinUpdate();
		}

		protected virtual void TryToAddFreeDailySpinUpdate()
		{
				// When the due time has passed, exactly one spin is added and the next is set 24 h
				// from now, so several missed days still give a single spin.
				if (_NextFreeSpin - TimeTools.ProtectedTime.GetUTCTime().Ticks < 0)
				{
					_NextFreeSpin =  TimeTools.ProtectedTime.GetUTCTime().AddDays(1).Ticks;
					SpinCount++;
					Save();
				}
            
        }

		protected virtual int GetGenerateItem()
		{
			// Only an index above 0 is reused; a stored 0 is treated like no choice and rolled
			// again.
			if (_generateItem > 0)
				return _generateItem;

			List<int> myList = new List<int>();
			int count = WheelItems.Length;

			int totalValue = 0;
			WheelItemBase wheelItem;
			int i = 0;
			for (i = 0; i < count; i++)
			{
				wheelItem = WheelItems[i];

				//If it is the same item as last time, chance of winning is 1/3 so it's 1 chance out of 3
				if (_lastGenerateItem == i)
					_chancesOfWinningCurrentItem = Mathf.RoundToInt(Mathf.Max(wheelItem.ChancesOfWinning / 3f, 0f));
				else
					_chancesOfWinningCurrentItem = (int)wheelItem.ChancesOfWinning;

				totalValue += _chancesOfWinningCurrentItem;
			}
			// Example: weights 30, 60, 10 with item 1 as the last item make item 1 weigh 20, for a
			// total of 60; a roll of 45 falls in item 1's band, 30 to 49. If all weights are 0 the
			// roll is 0, no band matches, and _generateItem is left as it was.
			int generateNumber = UnityEngine.Random.Range(0, totalValue);

			totalValue = 0;

			// This second pass must repeat the first pass's weights in the same order so the
			// running totals mark the same bands.
			for(i = 0; i < count; i++)
			{
				wheelItem = WheelItems[i];

				//If it is the same item as last time, chance of winning is 1/3 so it's 1 chance out of 3
				if (_lastGenerateItem == i)
					_chancesOfWinningCurrentItem = Mathf.RoundToInt(Mathf.Max(wheelItem.ChancesOfWinning / 3f, 0f));
				else
					_chancesOfWinningCurrentItem = (int)wheelItem.ChancesOfWinning;

				totalValue += _chancesOfWinningCurrentItem;

				if (generateNumber < totalValue)
				{
					_generateItem = i;
					break;
				}
			}

			Save();

			return _generateItem;
		}

		protected virtual void ItemClaimed(int item)
		{
			// Clearing the pending prize makes the next spin roll again; the field is changed
			// directly, so no spin event is raised here.
			_spinCount--;
			_generateItem = -1;

			Save();
		}

		protected virtual void SpinChanged()
		{
			if (OnSpinChanged != null)
				OnSpinChanged();

			Save();
		}

		/// <summary>
		/// The flag is not read here, and the spin count is not written; SaveSpin does that.
		/// </summary>
		public virtual void Save(bool doSaveSpin = true)
		{
			SecurePlayerPrefs.SetInt("SpinTheWheel_LastGenerateItem", _lastGenerateItem);
			SecurePlayerPrefs.SetInt("SpinTheWheel_GenerateItem", _generateItem);

			SecurePlayerPrefs.SetInt("SpinTheWheel_ChancesOfWinningCurrentItem", _chancesOfWinningCurrentItem);
            // The tick count is a 64-bit long, so it is stored as a string.
            SecurePlayerPrefs.SetString("SpinTheWheel_NextFreeSpin", _NextFreeSpin.ToString());
		}


		public virtual void Load(bool doLoadSpin = true)
		{
			_lastGenerateItem = SecurePlayerPrefs.GetInt("SpinTheWheel_LastGenerateItem", -1);
			_generateItem = SecurePlayerPrefs.GetInt("SpinTheWheel_GenerateItem", -1);
			_chancesOfWinningCurrentItem = SecurePlayerPrefs.GetInt("SpinTheWheel_ChancesOfWinningCurrentItem", 0);
            string NextFreeSpin = SecurePlayerPrefs.GetString("SpinTheWheel_NextFreeSpin", "0");
            // A missing value or "0" gives 0, which makes a free spin due at once; Int64.Parse
            // throws on text that is not a number.
            _NextFreeSpin = (String.IsNullOrEmpty(NextFreeSpin) || NextFreeSpin=="0") ? 0 : Int64.Parse(NextFreeSpin);
		}

		public virtual void SaveSpin()
		{
			SecurePlayerPrefs.SetInt("SpinTheWheel_SpinCount", _spinCount);
		}

		public virtual void LoadSpin()
		{
			// New players start with 2 spins.
			_spinCount = SecurePlayerPrefs.GetInt("SpinTheWheel_SpinCount", 2);
		}


		public virtual void AddFreeSpin(int amount)
		{
			// Goes through the setter, so listeners are told and state is saved.
			SpinCount += amount;
		}
    }
}
