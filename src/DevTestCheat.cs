/*
 * Provides test shortcuts. One adds 10000 hard currency to the account. The other marks levels as
 * completed and stores every level's difficulty as unlocked at the highest tier.
 */
using UnityEngine;
using WelbeVel.Serialize;
using System.Collections.Generic;
using WelbeVel;

public class DevTestCheat : MonoBehaviour {


    public void AddHardCurrency()
    {
        Singleton<Account>.Instance.HardCurrency += 10000;
    }

    public void CompletedAllLevels()
    {
        SecurePlayerPrefs.SetInt("completedLevel", 24);
        UnlockedDifficulty();

    }

    public void UnlockedDifficulty()
    {
        
        LevelManager lvManager = GameObject.Find("SceneManager").GetComponent<LevelManager>();
        var difficulty = new List<int>();
        // Builds 25 entries, each set to Difficulty.Three, and stores the list as XML in plain
        // PlayerPrefs, not SecurePlayerPrefs.
        for(int i = 0; i < 25; i++)
        {
            difficulty.Add((int)LevelManager.Difficulty.Three);
        }
        PlayerPrefs.SetString("DifficultyUnlocked", difficulty.XmlSerializeToString());
    }
}
