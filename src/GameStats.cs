/*
 * Tallies the current mission for the finish screens: enemies destroyed, cash and gold picked up,
 * and the repair cost, the share of hull lost in percent. A mission's begin, or a new single-mode
 * scene (endless), starts a new tally.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using WelbeVel;

public class GameStats : Singleton<GameStats>
{
    public int UnitsDestroyed;
    public float TotalPickedUpCash;
    public float TotalPickedUpGold;
    public int DamageCost;

    private void OnEnable()
    {
        EventManager.OnEnemyKilled += EventManager_OnEnemyKilled;
        EventManager.OnPickup += EventManager_OnPickup;
        EventManager.OnPlayerHealthChanged += EventManager_OnPlayerHealthChanged;
        SceneManager.sceneLoaded += OnSceneLoaded;
        MissionEvents.OnMissionBegin += NewTally;
    }

    private void OnDisable()
    {
        EventManager.OnEnemyKilled -= EventManager_OnEnemyKilled;
        EventManager.OnPickup -= EventManager_OnPickup;
        EventManager.OnPlayerHealthChanged -= EventManager_OnPlayerHealthChanged;
        SceneManager.sceneLoaded -= OnSceneLoaded;
        MissionEvents.OnMissionBegin -= NewTally;
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (mode == LoadSceneMode.Single)
            NewTally();
    }

    private void NewTally()
    {
        UnitsDestroyed = 0;
        TotalPickedUpCash = 0;
        TotalPickedUpGold = 0;
        DamageCost = 0;
    }

    private void EventManager_OnEnemyKilled(Transform enemy)
    {
        UnitsDestroyed++;
    }

    private void EventManager_OnPickup(PickupType type, float amount)
    {
        if (type == PickupType.Cash)
            TotalPickedUpCash += amount;
        else if (type == PickupType.Gold)
            TotalPickedUpGold += amount;
    }

    private void EventManager_OnPlayerHealthChanged(float health)
    {
        DamageCost = Mathf.RoundToInt((1f - Mathf.Clamp01(health)) * 100f);
    }
}
