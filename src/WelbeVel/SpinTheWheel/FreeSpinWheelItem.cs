/*
 * A wheel item whose prize is extra spins. GetReward picks a count, either a rounded random value
 * from 1 to Amount or Amount itself, and passes it to the wheel's AddFreeSpin.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Audio;
using DG.Tweening;
using I2.Loc;

namespace WelbeVel.SpinTheWheel
{
	public partial class FreeSpinWheelItem : WheelItemBase
	{
		public SpinTheWheelBase SpinTheWheelObject;
		public bool UseRandomAmount;

		protected int randomItem;

		public FreeSpinWheelItem()
		{
			UseRandomAmount = true;
			Amount = 3;
		}

		/// <summary>
		/// This shows the count from the latest GetReward, so it is only right once GetReward has
		/// run.
		/// </summary>
		public override string PopupMessage { get { return (randomItem > 1 ? randomItem + " " +  ScriptLocalization.Get("Daily Spins/Free Spins Reward") : randomItem +  " " + ScriptLocalization.Get("Daily Spins/Free Spins Reward")); } }
		public override string ItemName { get { return ScriptLocalization.Get("Daily Spins/Free Spins Reward"); } }

		public override void GetReward()
		{
			// Example with Amount 3: Random.Range(1f, 3f) may give 2.4, which rounds to 2; 1 and 3
			// each cover only half-width bands at the ends of the range.
			randomItem = UseRandomAmount ? Mathf.RoundToInt(Random.Range(1f, Amount)) : Amount;

			if (SpinTheWheelObject != null)
				SpinTheWheelObject.AddFreeSpin(randomItem);
			else
				Debug.LogError("Spin The Wheel Object is NULL");
		}
	}
}
