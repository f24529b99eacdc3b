/*
 * Global signalling hub for mission flow. Gameplay code calls a static method such as MissionBegin
 * or MissionFail, and the matching static event runs every subscribed handler. C# events can only
 * be invoked inside their declaring class, so these methods are the only way other code can fire
 * them. Each method checks for null first, so calling it with no subscribers does nothing.
 * AudioData is a separate serializable record of clip playback settings.
 */
using System;
using UnityEngine;
public class MissionEvents {
	public delegate void Event();
	public delegate void GenericDelegate<T>(T item);
	public delegate void GenericDoubleDelegate<T,Y>(T item1, Y item2);
	public delegate T ReturnDelegate<T>(T item);

	/// <summary>
	/// Static and shared by all callers; SkipMission sets it to true just before raising
	/// completion, so completion handlers can tell a skip from an ordinary completion.
	/// </summary>
	public static bool Skipped = false;


	public static event Event OnMissionComplete;
	public static event Event OnSpecialMissionComplete;
	public static event Event OnObjectiveComplete;
	public static event Event OnMissionFail;
	public static event Event OnMissionBegin;
	public static event Event OnNewObjectiveBegin;
	public static event Event OnExternalFailMission;
	public static event Event OnExternalCompleteMission;
	public static event Event OnSkipMission;
	public static event GenericDelegate<Mission.MissionData> OnRegisterMissionData;
	public static event GenericDelegate<SpecialMission.MissionData> OnRegisterSpecialMissionData;
	public static event Event OnAbort;
	public static event Event OnClearEnableGameObjectsCondition;

	public static void AbortMission(){
		if (OnAbort != null)
			OnAbort ();
	}

	public static void MissionComplete(){
		if (OnMissionComplete != null)
			OnMissionComplete ();
	}

	public static void SpecialMissionComplete(){
		if (OnSpecialMissionComplete != null)
			OnSpecialMissionComplete ();
	}

	public static void ObjectiveComplete(){
		if (OnObjectiveComplete != null)
			OnObjectiveComplete ();
	}

	public static void MissionFail(){
		if (OnMissionFail != null)
			OnMissionFail ();
	}

	public static void MissionBegin(){
		if (OnMissionBegin != null)
			OnMissionBegin ();
	}

	public static void NewObjectiveBegin(){
		if (OnNewObjectiveBegin != null)
			OnNewObjectiveBegin ();
	}

	public static void ExternalFailMission(){
		if (OnExternalFailMission != null)
			OnExternalFailMission ();
	}

	public static void ExternalCompleteMission(){
		if (OnExternalCompleteMission != null)
			OnExternalCompleteMission ();
	}

	/// <summary>
	/// Raises OnMissionComplete, not OnSkipMission. With no completion subscriber it does nothing
	/// at all: Skipped stays unchanged and no warning is logged.
	/// </summary>
	public static void SkipMission(){
		if (OnMissionComplete != null) {
			Debug.LogWarning ("Skipped is true");
			Skipped = true;
			OnMissionComplete ();
		}
	}

	public static void RegisterMissionData(Mission.MissionData missionData){
		if (OnRegisterMissionData != null)
			OnRegisterMissionData (missionData);
	}

	public static void RegisterSpecialMissionData(SpecialMission.MissionData missionData){
		if (OnRegisterSpecialMissionData != null)
			OnRegisterSpecialMissionData (missionData);
	}

	public static void ClearEnableGameObjectsCondition(){
		if (OnClearEnableGameObjectsCondition != null)
			OnClearEnableGameObjectsCondition ();
	}
}
[Serializable]
public class AudioData{
	public AudioClip Clip;
	public bool Loop;
	/// <summary>
	/// Defaults to -1 unless serialized data sets another value.
	/// </summary>
	public float EndFrame = -1;
}
