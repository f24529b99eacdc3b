/*
 * Holds one special mission's display text, localisation IDs, and money and gold rewards for three
 * difficulty levels. It maps a difficulty number to its reward pair and reports whether that
 * difficulty is offered.
 */
using System;
using UnityEngine;
using WelbeVel;
using WelbeVel.Serialize;
using WelbeVel.Sound;
using WelbeVel.UI;

/// <summary>
/// 任務設定：依難度設定、依難度給獎勵
/// </summary>
[Serializable]
[CreateAssetMenu(fileName = "SpecialMission", menuName = "Warships/SpecialMissions", order = 1)]
public partial class SpecialMissionDataObject : ScriptableObject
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

    [Serializable]
    public class Difficulty
    {
        public Difficulty() { }
    }

    /// <summary>
    /// 依難度取得獎勵，其他難度都給困難的獎勵
    /// </summary>
    /// <param name="difficulty"></param>
    /// <param name="soft"></param>
    /// <param name="hard"></param>
    public void GetReward(int difficulty, out int soft, out int hard)
    {
        // 0 is easy and 1 is medium. Every other value, including negatives and anything above 2,
        // gets the hard pair; for example, difficulty 5 returns HardMoneyReward and
        // HardGoldReward.
        if (difficulty == 0)
        {
            soft = EasyMoneyReward;
            hard = EasyGoldReward;
        }
        else if (difficulty == 1)
        {
            soft = MediumMoneyReward;
            hard = MediumGoldReward;
        }
        else
        {
            soft = HardMoneyReward;
            hard = HardGoldReward;
        }
    }

    /// <summary>
    /// 是否有此難度
    /// </summary>
    /// <param name="difficulty"></param>
    /// <returns></returns>
    public bool HasDifficulty(int difficulty)
    {
        // A difficulty is present when both of its rewards are zero or more, so a negative reward
        // in the asset marks it absent. Values other than 0 and 1 check the hard pair.
        if (difficulty == 0)
            return EasyMoneyReward >= 0 && EasyGoldReward >= 0;
        else if (difficulty == 1)
            return MediumMoneyReward >= 0 && MediumGoldReward >= 0;
        else
            return HardMoneyReward >= 0 && HardGoldReward >= 0;
    }
}
