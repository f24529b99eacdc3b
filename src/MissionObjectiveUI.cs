/*
 * Builds the on-screen objective list for whichever Mission or SpecialMission is in the scene. On
 * each new-objective event it hides every line, finds the mission objects lazily, and writes a
 * current/total header. For each condition of the current objective it reserves as many lines as
 * the condition reports and registers a callback so the condition can refresh its own lines by
 * index. Lines are pooled in _objective: GetTextField hands them out in order, reusing existing
 * ones and instantiating the prefab when the pool runs out, while TurnOffAllTextField hides them
 * all and rewinds the cursor. Endless-wave starts replace the list with one wave line.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;


public partial class MissionObjectiveUI : MonoBehaviour
{
    public partial class Objective
    {
        /// <summary>
        /// Per-condition UI state. texts and prefix are read in parallel for indexes 0 to amount -
        /// 1, so prefix must hold at least amount entries.
        /// </summary>
        public ObjectiveCondition condition;
        public int amount;
        public List<Text> texts;
        public List<string> prefix;
    }

    public Text ObjectiveText;
    public GameObject ObjectiveTextPrefab;

    /// <summary>
    /// Pool of lines, seeded in the inspector and grown by GetTextField. Entries are only hidden,
    /// never removed.
    /// </summary>
    [SerializeField] private List<Text> _objective;
    /// <summary>
    /// Cursor to the next pooled line to hand out. It only grows through GetTextField and is reset
    /// to 0 by TurnOffAllTextField.
    /// </summary>
    private int _textIndex;
    private List<Objective> objectives = new List<Objective>();
    /// <summary>
    /// Found lazily in OnObjectiveBegin. Whenever _mission is set, every method reads from it
    /// rather than from _specialMission.
    /// </summary>
    private Mission _mission;
    private SpecialMission _specialMission;
    private Transform _player;


	protected virtual void Awake()
	{
		// Subscribed in Awake and removed in OnDestroy rather than on enable or disable, so the
		// list keeps updating while this object is inactive.
		MissionEvents.OnNewObjectiveBegin += MissionEvents_OnObjectiveComplete;
		EventManager.OnRegisterPlayer += this.OnRegisterPlayer;
		EventManager.OnWaveStart += this.EventManager_OnWaveStart;
		// Logs the inspector-seeded pool's current texts once at startup.
		LogObjectiveTexts();
	}

	private void LogObjectiveTexts()
    {
		foreach (Text text in this._objective)
		{
			Debug.Log("标题3 " + text.text);
		}
		
	}



	protected void OnDestroy()
	{
		MissionEvents.OnNewObjectiveBegin -= MissionEvents_OnObjectiveComplete;
		EventManager.OnRegisterPlayer -= this.OnRegisterPlayer;
		EventManager.OnWaveStart -= this.EventManager_OnWaveStart;
	}

	/// <summary>
	/// Stores the transform passed with the player registration event.
	/// </summary>
	protected void OnRegisterPlayer(Transform trans)
	{
		_player = trans;
	}


	private void EventManager_OnWaveStart(int index)
	{
		EndlessWave(index);
	}
    
    /// <summary>
    /// Returns the line at the cursor and advances it. After TurnOffAllTextField the same lines are
    /// reused from the top in the same order.
    /// </summary>
    protected Text GetTextField()
	{
		Text result = this.GetTextField(this._textIndex);
		this._textIndex++;
		return result;
	}

	/// <summary>
	/// An existing entry is reactivated. Past the end, the prefab is instantiated under this
	/// transform and appended. Through GetTextField the index never exceeds Count, so the new line
	/// lands exactly at that index: with 3 pooled lines, index 3 creates the fourth.
	/// </summary>
	protected Text GetTextField(int index)
	{
		Text result;
		if (index < this._objective.Count)
		{
			result = this._objective[index];
			result.gameObject.SetActive(true);
		}
		else
		{
			GameObject textObject = UnityEngine.Object.Instantiate<GameObject>(this.ObjectiveTextPrefab, base.transform);
			// Places the new line at the world origin and resets its local scale to 1.
			textObject.transform.position = Vector3.zero;
			textObject.transform.localScale = Vector3.one;
			result = textObject.GetComponent<Text>();
			this._objective.Add(result);
		}
		return result;
	}

	protected void TurnOffAllTextField()
	{
		foreach (Text text in this._objective)
		{
			// Unity reports destroyed objects as null, so lines destroyed elsewhere are skipped
			// instead of throwing.
			if (text != null)
			{
				text.gameObject.SetActive(false);
				
			}
		}
		this._textIndex = 0;
	}

	private void MissionEvents_OnObjectiveComplete()
	{
		this.OnObjectiveBegin();
	}

	/// <summary>
	/// At least one of Mission or SpecialMission must exist in the scene, because the else branches
	/// use _specialMission without a check.
	/// </summary>
	protected virtual void OnObjectiveBegin()
	{
		if (_mission == null)
		{
			_mission = FindObjectOfType<Mission>();
		}
		if(_specialMission == null)
        {
			_specialMission = FindObjectOfType<SpecialMission>();
        }
		
		// Hides the previous objective's lines and rewinds the cursor before new lines are
		// reserved.
		this.TurnOffAllTextField();

		List<ObjectiveConditionData> objectiveData;
		if (_mission != null)
            objectiveData = _mission.CurrentMissionObjective.ObjectiveConditionData;
        else
			objectiveData = _specialMission.CurrentMissionObjective.ObjectiveConditionData;

		
		if (this.ObjectiveText != null)
		{
			if (_mission != null)
				this.ObjectiveText.text = ScriptLocalization.Get("Objectives/Objectives Text") + " " + (_mission.CurrentObjectiveIndex + 1) + "/" + _mission.TotalObjectives;
			else
				this.ObjectiveText.text = ScriptLocalization.Get("Objectives/Objectives Text") + " " + (_specialMission.CurrentObjectiveIndex + 1) + "/" + _specialMission.TotalObjectives;
		}
		this.objectives.Clear();
		// The loop counts ObjectiveConditionData but indexes objectiveConditions, so
		// objectiveConditions needs at least as many entries.
		for (int i = 0; i < objectiveData.Count; i++)
		{
			MissionObjectiveUI.Objective objective = new MissionObjectiveUI.Objective();
			objective.texts = new List<Text>();
			if (_mission != null)
				objective.condition = _mission.CurrentMissionObjective.objectiveConditions[i];
			else
				objective.condition = _specialMission.CurrentMissionObjective.objectiveConditions[i];

			// Passing i lets the condition report its position, so a later change refreshes only
			// this condition's lines.
			objective.condition.SetConditionUpdatedCallback(new Action<int>(this.OnConditionUpdated), i);
			objective.amount = objective.condition.GetConditionAmount();
			for (int j = 0; j < objective.amount; j++)
			{
				objective.texts.Add(this.GetTextField());
			}
			objective.prefix = objective.condition.GetPrefixes();
			this.objectives.Add(objective);
			// Called after the Add so objectives[i] exists when OnConditionUpdated reads it.
			this.OnConditionUpdated(i);
		}
	}

	/// <summary>
	/// Rebuilds each of the condition's lines as prefix[i] + suffix[i]. Prefixes are fixed when the
	/// objective begins; suffixes are read fresh on every update.
	/// </summary>
	private void OnConditionUpdated(int index)
	{
		MissionObjectiveUI.Objective objective = this.objectives[index];
		List<string> suffix;
		ObjectiveConditionData objectiveConditionData;
		if(_mission != null)
		  objectiveConditionData  = _mission.CurrentMissionObjective.ObjectiveConditionData[index];
		else
		  objectiveConditionData = _specialMission.CurrentMissionObjective.ObjectiveConditionData[index];

		suffix = objective.condition.GetSuffix();
		for (int i = 0; i < objective.amount; i++)
		{
			objective.texts[i].text = objective.prefix[i] + suffix[i];
			// Two exact English results are replaced with fixed Chinese text. Any other combined
			// line is shown as built.
			if(objective.texts[i].text == "Defend the objective")
            {
				objective.texts[i].text = "保护目标";
            }
			else if (objective.texts[i].text == "Defeat the remaining enemies")
			{
				objective.texts[i].text = "击败剩余的敌人";
			}
		}
	}



	/// <summary>
	/// Shows a single line with the localised endless label, a space and the wave index; wave 3
	/// ends in " 3".
	/// </summary>
	private void EndlessWave(int index)
	{
		this.TurnOffAllTextField();
		Text textField = this.GetTextField();
		textField.text = ScriptLocalization.Get("Objectives/Endless Objective") + " " + index;
	}

	/// <summary>
	/// One line per destructible. The label is the localised ID, else the Description, else a
	/// generic localised text. The count is green once destroyed reaches required and orange before
	/// that. Min clamps the shown count, so 7 destroyed of 5 required shows 5/5.
	/// </summary>
	private void DestroyTargets(int index)
	{
		this.TurnOffAllTextField();
		ObjectiveCondition objCondition;
		if (_mission != null)
			objCondition = _mission.CurrentMissionObjective.objectiveConditions[index];
		else
			objCondition = _specialMission.CurrentMissionObjective.objectiveConditions[index];

		DestroyTargetsCondition destroyTargetsCondition = (DestroyTargetsCondition)objCondition;
		Text textField = null;
		for (int i = 0; i < destroyTargetsCondition.destructibles.Length; i++)
		{
			MissionDestructibles missionDestructibles = destroyTargetsCondition.destructibles[i];
			textField = this.GetTextField();
			string label = string.Empty;
			if (!string.IsNullOrEmpty(missionDestructibles.LocalisedID))
			{
				label = ScriptLocalization.Get(missionDestructibles.LocalisedID) + " ";
			}
			if (!string.IsNullOrEmpty(missionDestructibles.Description) && string.IsNullOrEmpty(label))
			{
				label = missionDestructibles.Description + " ";
			}
			if (string.IsNullOrEmpty(label))
			{
				label = ScriptLocalization.Get("Objectives/Destroy Targets Objective");
			}
			uint required = destroyTargetsCondition.requiredTargets;
			// The per-group required count applies only when the group array has an entry for i.
			// The destroyed count reads groupDestroyedTargets[i] directly, so that array needs an
			// entry per destructible.
			if (destroyTargetsCondition.useSeperateRequiredTargets && i < destroyTargetsCondition.groupRequiredTargets.Length)
			{
				required = destroyTargetsCondition.groupRequiredTargets[i];
			}
			uint destroyed = (!destroyTargetsCondition.useSeperateRequiredTargets) ? destroyTargetsCondition.destroyedTargets : destroyTargetsCondition.groupDestroyedTargets[i];
			string colorTag = (destroyed >= required) ? "<color=green>" : "<color=orange>";
			textField.text = label + colorTag + Mathf.Min((float)destroyed, (float)required) + "/" + required + "</color>";
			
		}
	}

	private void ReachDestination(int index)
	{
		this.TurnOffAllTextField();
		ObjectiveCondition objCondition;
		if (_mission != null)
		{
			objCondition = _mission.CurrentMissionObjective.objectiveConditions[index];
		}
		else
		{
			objCondition = _specialMission.CurrentMissionObjective.objectiveConditions[index];
		}
		ReachDestinationCondition reachDestinationCondition = (ReachDestinationCondition)objCondition;
		Text textField = this.GetTextField();
		textField.text = ScriptLocalization.Get("Objectives/Reach Destination Objective");
		Debug.Log("标题1 " + textField.text);
	}

	/// <summary>
	/// Same label fallback as DestroyTargets. Every line shows the condition's overall
	/// alive/required count in orange.
	/// </summary>
	private void ProtectTargets(int index)
	{
		this.TurnOffAllTextField();
		ObjectiveConditionData objectiveData;
		ObjectiveCondition objectiveCondition;
		if (_mission != null)
		{
			objectiveData = _mission.CurrentMissionObjective.ObjectiveConditionData[index];
			objectiveCondition = _mission.CurrentMissionObjective.objectiveConditions[index];
		}
		else
		{
			objectiveData = _specialMission.CurrentMissionObjective.ObjectiveConditionData[index];
			objectiveCondition = _specialMission.CurrentMissionObjective.objectiveConditions[index];
		}
		
		ProtectTargetsCondition protectTargetsCondition = (ProtectTargetsCondition)objectiveCondition;
		for (int i = 0; i < objectiveData.Destructibles.Length; i++)
		{
			MissionDestructibles missionDestructibles = objectiveData.Destructibles[i];
			Text textField = this.GetTextField();
			string label = string.Empty;
			if (!string.IsNullOrEmpty(missionDestructibles.LocalisedID))
			{
				label = ScriptLocalization.Get(missionDestructibles.LocalisedID) + " ";
			}
			if (!string.IsNullOrEmpty(missionDestructibles.Description) && string.IsNullOrEmpty(label))
			{
				label = missionDestructibles.Description + " ";
			}
			if (string.IsNullOrEmpty(label))
			{
				label = ScriptLocalization.Get("Objectives/Protect Targets Objective");
			}
			textField.text = label + " <color=orange>" + protectTargetsCondition.aliveTargets + "/" + protectTargetsCondition.requiredAliveTargets + "</color>";
		}
	}

	/// <summary>
	/// Shows the remaining time as mm:ss, in red below 15 seconds and orange otherwise.
	/// </summary>
	private void TimeLimit(int index)
	{
		this.TurnOffAllTextField();
		ObjectiveCondition objectiveCondition;
		if (_mission != null)
			objectiveCondition = _mission.CurrentMissionObjective.objectiveConditions[index];
		else
			objectiveCondition = _specialMission.CurrentMissionObjective.objectiveConditions[index];
		TimeLimitCondition timeLimitCondition = (TimeLimitCondition)objectiveCondition;
		DateTime dateTime = default(DateTime);
		// Truncated seconds are added to default(DateTime), which is midnight, so Minute and
		// Second read out mm:ss: 75.9 seconds shows 01:15. Only minutes and seconds print, so 3661
		// seconds shows 01:01.
		dateTime = dateTime.AddSeconds((long)timeLimitCondition.RemainingTime);
		Text textField = this.GetTextField();
		string text = ScriptLocalization.Get("Objectives/Time Limit Objective");
		if (timeLimitCondition.RemainingTime < 15f)
		{
			textField.text = string.Concat(new object[]
			{
				text,
				" <color=red>",
				string.Format("{0:D2}:{1:D2}", dateTime.Minute, dateTime.Second),
				"</color>"
			});
		}
		else
		{
			textField.text = string.Concat(new object[]
			{
				text,
				" <color=orange>",
				string.Format("{0:D2}:{1:D2}", dateTime.Minute, dateTime.Second),
				"</color>"
			});
		}
	}

	/// <summary>
	/// Takes the next line without hiding earlier ones and shows ObjectiveDescriptionKey as stored,
	/// without a localisation lookup.
	/// </summary>
	private void EnableGameObjects(int index)
	{
		ObjectiveCondition objectiveCondition;
		if (_mission != null)
		{
			objectiveCondition = _mission.CurrentMissionObjective.objectiveConditions[index];
		}
		else
		{
			objectiveCondition = _specialMission.CurrentMissionObjective.objectiveConditions[index];
		}
		EnableGameObjectsCondition enableGameObjectsCondition = (EnableGameObjectsCondition)objectiveCondition;
		Text textField = this.GetTextField();
		textField.text = enableGameObjectsCondition.ObjectiveDescriptionKey;
		Debug.Log("标题2 " + textField.text);
	}
}
