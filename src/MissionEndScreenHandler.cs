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

	void EventManager_OnShowWinScreen()
	{
		WinScreen.SetActive(true);
	}

	void EventManager_OnShowFailScreen()
	{
		FailScreen.SetActive(true);
	}
}
