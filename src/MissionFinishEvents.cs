/*
 * Switches sets of scene objects on and off at two points at the end of a mission. The first point
 * is when MissionEvents reports completion, special completion or failure. The second is after the
 * end animation, when EventManager reports MissionComplete or MissionFail. The animation calls
 * MissionCompleteAnimationFinished or MissionFailAnimationFinished, which raise those EventManager
 * events and then ask for the win or fail screen. Mission data registered through MissionEvents is
 * stored and passed to any MissionFinishUI on the enabled objects.
 */
using UnityEngine;

public partial class MissionFinishEvents : MonoBehaviour
{
	[SerializeField] private GameObject[] enableOnMissionComplete;
	[SerializeField] private GameObject[] disableOnMissionComplete;
	[SerializeField] private GameObject[] enableOnSpecialMissioncomplete;
	[SerializeField] private GameObject[] disableOnspecialMissionComplete;
	[SerializeField] private GameObject[] enableOnMissionFail;
	[SerializeField] private GameObject[] disableOnMissionFail;
	[SerializeField] private GameObject[] enableAfterMissionCompleteAnimation;
	[SerializeField] private GameObject[] disableAfterMissionCompleteAnimation;
	[SerializeField] private GameObject[] enableAfterMissionFailAnimation;
	[SerializeField] private GameObject[] disableAfterMissionFailAnimation;

	private Mission.MissionData _missionData;
	private SpecialMission.MissionData _specialMissionData;

	void OnEnable()
	{
		MissionEvents.OnMissionComplete += MissionEvents_OnMissionComplete;
		MissionEvents.OnSpecialMissionComplete += MissionEvents_OnSpecialMissionComplete;
		MissionEvents.OnMissionFail += MissionEvents_OnMissionFail;

		// These extra handlers close the skip menu on both completion and failure, alongside the
		// main handlers.
		MissionEvents.OnMissionComplete += MissionEvents_OnSkippedMission;
		MissionEvents.OnMissionFail += MissionEvents_OnSkippedMission;

		EventManager.OnMissionComplete += EventManager_OnMissionComplete;
		EventManager.OnMissionFail += EventManager_OnMissionFail;

		// The objects shown on completion start hidden each time this component is enabled.
		for(int i=0;i<enableOnMissionComplete.Length;i++)
		{
			enableOnMissionComplete[i].SetActive(false);
		}

		MissionEvents.OnRegisterMissionData += GetMissionData;
		MissionEvents.OnRegisterSpecialMissionData += GetSpecialMissionData;
	}

	void OnDisable()
	{
		MissionEvents.OnMissionComplete -= MissionEvents_OnMissionComplete;
		MissionEvents.OnSpecialMissionComplete -= MissionEvents_OnSpecialMissionComplete;
		MissionEvents.OnMissionFail -= MissionEvents_OnMissionFail;
		EventManager.OnMissionComplete -= EventManager_OnMissionComplete;
		MissionEvents.OnMissionComplete -= MissionEvents_OnSkippedMission;
		MissionEvents.OnMissionFail -= MissionEvents_OnSkippedMission;
		EventManager.OnMissionFail -= EventManager_OnMissionFail;
		
		MissionEvents.OnRegisterMissionData -= GetMissionData;
		MissionEvents.OnRegisterSpecialMissionData -= GetSpecialMissionData;
	}

	/// <summary>
	/// Keeps the latest registration; nothing in this class clears it.
	/// </summary>
	void GetMissionData(Mission.MissionData missionData)
    {
        _missionData = missionData;
    }

    void GetSpecialMissionData(SpecialMission.MissionData missionData)
    {
        this._specialMissionData = missionData;
    }

    public void MissionCompleteAnimationFinished()
	{
        // The mission-complete event is raised first, and the win screen is requested after it.
        EventManager.MissionComplete();
        EventManager.ShowWinScreen();

        Debug.Log("结束动画");
    }

	public void MissionFailAnimationFinished()
	{
        EventManager.MissionFail();
		EventManager.ShowFailScreen();
	}

	void MissionEvents_OnMissionComplete()
	{
		for(int i=0;i<enableOnMissionComplete.Length;i++)
		{
			enableOnMissionComplete[i].SetActive(true);
		}

		for(int i=0;i<disableOnMissionComplete.Length;i++)
		{
			disableOnMissionComplete[i].SetActive(false);
		}
        Debug.Log("任务完成");
    }

	void MissionEvents_OnSpecialMissionComplete()
	{
		for(int i=0;i<enableOnSpecialMissioncomplete.Length;i++)
		{
			enableOnSpecialMissioncomplete[i].SetActive(true);
		}
		
		for(int i=0;i<disableOnspecialMissionComplete.Length;i++)
		{
			disableOnspecialMissionComplete[i].SetActive(false);
		}
        Debug.Log("完成特殊任务");
    }

	void MissionEvents_OnMissionFail()
	{
		for(int i=0;i<enableOnMissionFail.Length;i++)
		{
			enableOnMissionFail[i].SetActive(true);
        }

		for(int i=0;i<disableOnMissionFail.Length;i++)
		{
			disableOnMissionFail[i].SetActive(false);
        }

        Debug.Log("任务失败");
    }

	void EventManager_OnMissionFail()
	{
		for(int i=0;i<enableAfterMissionFailAnimation.Length;i++)
		{
			enableAfterMissionFailAnimation[i].SetActive(true);
            MissionFinishUI finishUI = enableAfterMissionFailAnimation[i].GetComponent<MissionFinishUI>();
            if (finishUI != null)
            {
                // Regular mission data takes priority, and the special mission data is used only
                // when no regular data was registered.
                if (this._missionData != null)
                    finishUI.ShowMissionFinishScreen(_missionData);
                else
                    finishUI.ShowSpecialMissionFinishScreen(_specialMissionData);
            }
        }

		for(int i=0;i<disableAfterMissionFailAnimation.Length;i++)
		{
			disableAfterMissionFailAnimation[i].SetActive(false);
		}
        Debug.Log("任务失败1");
    }

	void EventManager_OnMissionComplete()
	{
        Debug.Log("任务完成了");
        for (int i = 0; i < enableAfterMissionCompleteAnimation.Length; i++)
		{
            // On completion the finish UI is filled before its object is activated. On failure the
            // object is activated first and then filled.
            MissionFinishUI finishUI = enableAfterMissionCompleteAnimation[i].GetComponent<MissionFinishUI>();

            if (finishUI != null)
            {
                if (this._missionData != null)
                {
                    finishUI.ShowMissionFinishScreen(_missionData);
                }
                else
                {
                    finishUI.ShowSpecialMissionFinishScreen(_specialMissionData);
                }
            }
            enableAfterMissionCompleteAnimation[i].SetActive(true);
		}

		for(int i=0;i<disableAfterMissionCompleteAnimation.Length;i++)
		{
			disableAfterMissionCompleteAnimation[i].SetActive(false);
		}

        Debug.Log("任务完成1");
    }

	void MissionEvents_OnSkippedMission()
	{
		// Only the first object found with the tag is affected, and it is that object's parent
		// that gets hidden.
		GameObject delCanvas = GameObject.FindGameObjectWithTag("SkipMenu");
		if(delCanvas!=null)
			delCanvas.transform.parent.gameObject.SetActive(false);
	}

}
