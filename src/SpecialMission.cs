/*
 * Runs a special mission in its scene, as Mission does for campaign missions: the data comes from
 * the Database entry of the current special mission, and the last objective raises the special
 * mission's completion.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpecialMission : MonoBehaviour
{
	[Serializable]
	public class MissionReward
	{
		public int SoftCurrencyReward;
		public int HardCurrencyReward;
	}

	public class MissionData
	{
		private readonly SpecialMissionDataObject _dataObject;

		public MissionData(SpecialMissionDataObject dataObject)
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
		MissionEvents.RegisterSpecialMissionData(new MissionData(Database.Instance.GetSpecialMission(LoadInScenes.Instance.CurrentSpecialMission)));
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
		MissionEvents.SpecialMissionComplete();
	}

	private void Fail()
	{
		if (_finished) return;
		_finished = true;
		MissionEvents.MissionFail();
	}
}
