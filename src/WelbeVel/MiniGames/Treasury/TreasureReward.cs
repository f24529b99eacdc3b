/*
 * Serializable pairing of saved treasure info with its reward items; the empty constructor leaves
 * both fields at their defaults.
 */
using System;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using VGCharts;

namespace WelbeVel.MiniGames.Treasury
{
	[Serializable]
	public partial class TreasureReward
	{
		public TreasureInfoSaveData TreasureInfo;
		public List<TreasureItem> Rewards;
		public TreasureReward()
		{

		}

		public TreasureReward(TreasureInfoSaveData treasureInfo, List<TreasureItem> rewards)
		{
			this.TreasureInfo = treasureInfo;
			this.Rewards = rewards;
		}
	}
}
