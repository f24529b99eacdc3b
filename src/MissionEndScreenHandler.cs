using UnityEngine;

public partial class MissionEndScreenHandler : MonoBehaviour
{
	public GameObject WinScreen;
	public GameObject FailScreen;

	void OnEnable()
	{
		EventManager.OnShowWinScreen += EventManager_OnShowWinScreen;
		EventManager.OnShowFailScreen += EventManager_OnShowFailScreen;
	}

	void OnDisable()
	{
		EventManager.OnShowWinScreen -= EventManager_OnShowWinScreen;
		EventManager.OnShowFailScreen -= EventManager_OnShowFailScreen;
	}

	// The finish screens' buttons. Past the last level of a difficulty, or after a special or daily mission, Next shows DifficultyFinished.
	public void LoadNextMission()
	{
		if (LoadInScenes.Instance.isSpecialMission || LoadInScenes.Instance.isDailyMission || LoadInScenes.Instance.CurrentMission >= 29)
			EventManager.DifficultyCompleted();
		else
			EventManager.LoadNextMission();
	}

	public void RestartMission()
	{
		EventManager.RestartMission();
	}

	public void LoadMenu()
	{
		EventManager.LoadMenu();
	}

	void EventManager_OnShowWinScreen()
	{
		WinScreen.SetActive(true);
	}

	void EventManager_OnShowFailScreen()
	{
		FailScreen.SetActive(true);
	}
}
