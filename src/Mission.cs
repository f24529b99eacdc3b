/*
 * Runs a campaign mission in its scene. Start hands out the mission's data (its rewards by
 * difficulty, from the Database entry of the current mission), begins the global conditions the
 * objectives can subscribe to, signals the mission begin and starts the first objective. Update
 * ticks the current objective and the global conditions in use. A succeeded objective starts the
 * next one and the last one completes the mission; a failed objective or the player's death fails
 * it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Mission : MonoBehaviour
{
	[Serializable]
	public class MissionReward
	{
		public int SoftCurrencyReward;
		public int HardCurrencyReward;
	}

	public class MissionData
	{
		private readonly MissionDataObject _dataObject;

		public MissionData(MissionDataObject dataObject)
		{
			_dataObject = dataObject;
		}

		public MissionReward GetDifficultyReward(int difficulty)
		{
			MissionReward reward = new MissionReward();
			_dataObject.GetReward(difficulty, out reward.SoftCurrencyReward, out reward.HardCurrencyReward);
			return reward;
		}
	}

	public List<ObjectiveConditionData> GlobalConditions;
	public List<MissionObjective> Objectives;

	private GlobalMissionObjective _globalObjective;
	private bool _finished;

	public int CurrentObjectiveIndex { get; private set; }

	public int TotalObjectives => Objectives.Count;

	public MissionObjective CurrentMissionObjective => Objectives[CurrentObjectiveIndex];

	private void OnEnable()
	{
		EventManager.OnPlayerKilled += Fail;
	}

	private void OnDisable()
	{
		EventManager.OnPlayerKilled -= Fail;
	}

	private void Start()
	{
		RegisterData();
		_globalObjective = new GlobalMissionObjective(GlobalConditions);
		_globalObjective.Begin();
		MissionEvents.MissionBegin();
		BeginObjective(0);
	}

	private void Update()
	{
		if (_finished) return;
		foreach (ObjectiveCondition condition in _globalObjective.objectiveConditions)
			if (condition != null && condition.Active) condition.UpdateCondition();
		if (!_finished) CurrentMissionObjective.UpdateObjective();
	}

	private void BeginObjective(int index)
	{
		CurrentObjectiveIndex = index;
		MissionObjective objective = CurrentMissionObjective;
		objective.ObjectiveSuccess = ObjectiveSucceeded;
		objective.ObjectiveFail = Fail;
		objective.Begin(ref _globalObjective);
	}

	private void ObjectiveSucceeded()
	{
		if (_finished) return;
		MissionEvents.ObjectiveComplete();
		if (CurrentObjectiveIndex + 1 < TotalObjectives)
		{
			BeginObjective(CurrentObjectiveIndex + 1);
			return;
		}
		_finished = true;
		Complete();
	}

	protected virtual void RegisterData()
	{
		MissionEvents.RegisterMissionData(new MissionData(Database.Instance.GetMission(LoadInScenes.Instance.CurrentMission)));
	}

	protected virtual void Complete()
	{
		MissionEvents.MissionComplete();
	}

	private void Fail()
	{
		if (_finished) return;
		_finished = true;
		MissionEvents.MissionFail();
	}
}
