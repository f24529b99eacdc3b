/*
 * Hides this object on Start while a daily mission is loaded, and shows it otherwise.
 */
using UnityEngine;
using WelbeVel;

public class DailyMissionCheck : MonoBehaviour
{
	private void Start()
	{
		if (Singleton<LoadInScenes>.Instance.isDailyMission)
		{
			base.gameObject.SetActive(false);
		}
		else
		{
			base.gameObject.SetActive(true);
		}
	}

	private void Update()
	{
	}
}
