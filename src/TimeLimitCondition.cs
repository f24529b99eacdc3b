/*
 * Counts down from the time limit on each update and, at zero, reports success or failure
 * depending on successOnZero. Begin resets the clock and shows the HUD timer, and Stop hides it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TimeLimitCondition : ObjectiveCondition
{
	protected readonly float timeLimit;//The duration of the time limit in seconds
	protected readonly bool successOnZero;
	protected float remainingTime;

	public float RemainingTime => remainingTime;

	public TimeLimitCondition(float _timeLimit,
		bool _successOnZero)
	{
		timeLimit = _timeLimit;
		successOnZero = _successOnZero;
	}

	public override void Begin()
	{
		remainingTime = timeLimit;
		EventManager.SetObjectiveTimeLimit(timeLimit, remainingTime, GetPrefixes()[0]);
		base.Begin();
	}

	public override void Stop()
	{
		EventManager.HideObjectiveTimeLimit();
		base.Stop();
	}

	public override void UpdateCondition()
	{
		base.UpdateCondition();
		remainingTime -= Time.deltaTime;
		if (remainingTime <= 0f)
		{
			// The global event is raised first, then the objective's, and the clock is then
			// clamped to zero.
			if (successOnZero)
				GlobalConditionSuccess?.Invoke();
			else
				GlobalConditionFail?.Invoke();

			if (successOnZero)
				ConditionSuccess?.Invoke();
			else
				ConditionFail?.Invoke();

			remainingTime = 0;
		}
		// Notifies the HUD on every update so the timer text refreshes.
		ConditionChanged();
	}

	public override List<string> GetPrefixes()
	{
		var prefixes = new List<string>();
		prefixes.Add(I2.Loc.ScriptLocalization.Get("Objectives/Time Limit Objective"));
		return prefixes;
	}

	public override List<string> GetSuffix()
	{
		var suffix = new List<string>();

		// Whole seconds are added to DateTime's zero value and shown as mm:ss, e.g. 125.7 becomes
		// 125 and shows 02:05; hours are dropped, so 3725 seconds also shows 02:05. Below 15
		// seconds the text turns red.
		DateTime date = new DateTime();
		date = date.AddSeconds((long)RemainingTime);

		//Style the text~
		string finalString;
		if (RemainingTime < 15f)
			finalString = " <color=red>" + string.Format("{0:D2}:{1:D2}", date.Minute, date.Second) + "</color>";
		else
			finalString = " <color=orange>" + string.Format("{0:D2}:{1:D2}", date.Minute, date.Second) + "</color>";

		suffix.Add(finalString);
		return suffix;
	}
}
