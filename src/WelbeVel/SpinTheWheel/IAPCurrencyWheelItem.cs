/*
 * A wheel item that adds Amount to the account's hard currency, where SetValue scales the value
 * down by 100 and clamps it between 1 and a cap.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

namespace WelbeVel.SpinTheWheel
{
	public partial class IAPCurrencyWheelItem : WheelItemBase
	{
		public int MaxAmount;

		public IAPCurrencyWheelItem()
		{
			Amount = 50;
			Modifier = 1;
			// -1 means no cap has been set yet; SetValue then fills in 25 × Modifier.
			MaxAmount = -1;
		}

		public override string PopupMessage { get
			{
				if(!string.IsNullOrEmpty(LocalisedID))
					return  Amount + " " + ScriptLocalization.Get(LocalisedID);
				return  Amount + " " + this.singleItemName;
			} }

		public override string ItemName { get { return Amount + " x"; } }

		public override void GetReward()
		{
			Transform transform = (WinningItem != null) ? WinningItem.transform : this.transform;
			Singleton<Account>.Instance.HardCurrency += Amount;
		}

		public override void SetValue(float value)
		{
			if (MaxAmount == -1)
				MaxAmount = 25 * Modifier;

			// Example with Modifier 1: 800 gives 8, 50 gives 0.5 which is clamped to 1, and 4000
			// gives 40 which is clamped to 25.
			Amount = Mathf.RoundToInt(Mathf.Clamp(value * Modifier / 100, 1, MaxAmount));
		}
    }
}
