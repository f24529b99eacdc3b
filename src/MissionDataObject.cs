/*
 * Asset holding one mission's texts and its money and gold rewards for each of three difficulties;
 * the integer difficulty 0, 1 or higher picks the reward set.
 */
using System;
using UnityEngine;

[Serializable]
[CreateAssetMenu(fileName = "Mission", menuName = "Warships/Missions", order = 1)]
public partial class MissionDataObject : ScriptableObject
{
	public string Title;
	public string SubTitle;
	public string Description;
	public string TitleLocalisationID;
	public string DescriptionLocalisationID;
	public int EasyMoneyReward;
	public int EasyGoldReward;
	public int MediumMoneyReward;
	public int MediumGoldReward;
	public int HardMoneyReward;
	public int HardGoldReward;

	/// <summary>
	/// Difficulty 0 is easy and 1 is medium; every other value, including negative ones, falls
	/// through to hard.
	/// </summary>
	public void GetReward(int difficulty, out int soft, out int hard)
	{
		if (difficulty == 0)
		{
			soft = this.EasyMoneyReward;
			hard = this.EasyGoldReward;
		}
		else if (difficulty == 1)
		{
			soft = this.MediumMoneyReward;
			hard = this.MediumGoldReward;
		}
		else
		{
			soft = this.HardMoneyReward;
			hard = this.HardGoldReward;
		}
	}

	/// <summary>
	/// A difficulty counts as available only when both of its rewards are zero or more, so a
	/// negative value in either field turns that difficulty off.
	/// </summary>
	public bool HasDifficulty(int difficulty)
	{
		if (difficulty == 0)
		{
			return this.EasyMoneyReward >= 0 && this.EasyGoldReward >= 0;
		}
		if (difficulty == 1)
		{
			return this.MediumMoneyReward >= 0 && this.MediumGoldReward >= 0;
		}
		return this.HardMoneyReward >= 0 && this.HardGoldReward >= 0;
	}

	[Serializable]
	public class Difficulty
	{
		public Difficulty()
		{
		}
	}
}
