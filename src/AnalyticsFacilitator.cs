/*
 * Sends gameplay moments to analytics through AnalyticsManager as category and label pairs, plus
 * screen views. Mission events read the current mission and difficulty from the LoadInScenes
 * singleton and are skipped when it is null; power-up events map a special type to a fixed label;
 * scene reporting walks every loaded scene except a static ignore list.
 */
using System;
using System.Linq;
using UnityEngine;
using WelbeVel;
using WelbeVel.Analytics;

public class AnalyticsFacilitator : MonoBehaviour
{
    /// <summary>
    /// Sends nothing; its body is empty.
    /// </summary>
    public void SendCurrentShipUsage()
    {
    }

    public void SendDeathEvent()
    {
        if (LoadInScenes.Instance != null)
        {
            string suffix = string.Empty;
            // A difficulty of 0 or below adds no suffix, so mission 3 at difficulty 2 gives
            // "Mission 3 At Difficulty: 2" and at difficulty 0 just "Mission 3".
            if (LoadInScenes.Instance.Difficulty > 0)
                suffix = " At Difficulty: " + LoadInScenes.Instance.Difficulty.ToString();
            AnalyticsManager.CreateEvent("Death at mission",
                $"Mission {LoadInScenes.Instance.CurrentMission.ToString()}{suffix}");
        }
    }

    public void SendVictoryEvent()
    {
        if (LoadInScenes.Instance != null)
        {
            string suffix = string.Empty;
            if (LoadInScenes.Instance.Difficulty > 0)
                suffix = " At Difficulty: " + LoadInScenes.Instance.Difficulty.ToString();
            AnalyticsManager.CreateEvent("Victory at mission",
                $"Mission {LoadInScenes.Instance.CurrentMission.ToString()}{suffix}");
        }
    }

    public void SendMissionPlayEvent()
    {
        // Unlike death and victory, play and abort labels never include the difficulty.
        if (LoadInScenes.Instance != null)
            AnalyticsManager.CreateEvent("Played Mission",
                $"Mission {LoadInScenes.Instance.CurrentMission.ToString()}");
    }

    public void SendAbortEvent()
    {
        if (LoadInScenes.Instance != null)
            AnalyticsManager.CreateEvent("Aborted at mission",
                $"Mission {LoadInScenes.Instance.CurrentMission.ToString()}");
    }

    public void SendTorpedoEvent()
    {
        AnalyticsManager.CreateEvent("Powerups", "Torpedo Missile");
    }

    public void SendHealthPacksEvent()
    {
        AnalyticsManager.CreateEvent("Powerups", "Health Packs");
    }

    public void SendAirRaidEvent()
    {
        AnalyticsManager.CreateEvent("Powerups", "Air raid");
    }

    public void CreateScreen(string name)
    {
        AnalyticsManager.CreateScreen(name);
    }

    public void OnPowerUpEvent(SpecialType t)
    {
        // Other special types fall through the switch and send no event.
        switch (t)
        {
            case SpecialType.Airstrike:
                SendAirRaidEvent();
                break;
            case SpecialType.Repair:
                SendHealthPacksEvent();
                break;
            case SpecialType.Torpedo:
                SendTorpedoEvent();
                break;
        }
    }

    public void SendCurrentScenes()
    {
        for (int i = 0; i < UnityEngine.SceneManagement.SceneManager.sceneCount; i++)
        {
            UnityEngine.SceneManagement.Scene scene = UnityEngine.SceneManagement.SceneManager.GetSceneAt(i);
            // Scenes that are not fully loaded are skipped, so a scene is reported only after its
            // loading has finished.
            if (!scene.isLoaded)
                continue;
            if (!ignoreScenes.Contains(scene.name))
                AnalyticsManager.CreateEvent("Campaign/Mission Played", scene.name);
        }
    }

    /// <summary>
    /// Names must match exactly, case included; every other loaded scene produces one event per
    /// call.
    /// </summary>
    private static string[] ignoreScenes = new[] {"StartUpScene", "GUI", "Essentials", "VictoryAnimation"};
}
