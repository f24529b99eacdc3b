/*
 * Controls a rate-the-app prompt through PlayerPrefs flags. Once "NoRate" is set by Rate, Awake
 * does nothing further, and when "AskToRate" reaches 3 the screen is hidden at startup. NotNow
 * resets that count and sets "ShowRateButton". Rate opens the store page for the bundle ID, logs
 * an analytics event and closes the screen.
 */
using UnityEngine;
using WelbeVel;
using WelbeVel.Analytics;

public partial class RateScreen : MonoBehaviour
{
	public GameObject RateButton;
	public GameObject Screen;

	void Awake()
	{
		RateButton.SetActive(false);

		if(PlayerPrefs.GetInt("NoRate", 0) == 0)
		{
			if(PlayerPrefs.GetInt("ShowRateButton", 0) == 1)
			{
				ShowRateButton();
			}

			if(PlayerPrefs.GetInt("AskToRate", 0) >= 3)
			{
				Screen.gameObject.SetActive(false);
			}
		}
	}

	void ShowRateButton()
	{
		RateButton.SetActive(false);
	}

	public void Rate()
	{
		Application.OpenURL("market://details?id="+vg_interstitial.GBundleId);
		PlayerPrefs.SetInt("NoRate", 1);
		AnalyticsManager.CreateEvent("Social", "Pressed Rate");
		Close();
	}

	public void NotNow()
	{
		PlayerPrefs.SetInt("AskToRate", 0);
		PlayerPrefs.SetInt("ShowRateButton", 1);
		ShowRateButton();
		Close();
	}

	void Close()
	{
		Screen.gameObject.SetActive(false);
	}
}
