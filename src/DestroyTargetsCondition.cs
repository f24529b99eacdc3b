/*
 * Tracks how many registered targets are destroyed, either as one total or per group, and reports
 * success once the required counts are met. The constructor gathers every group's items into one
 * flat target list, seeds the counters from items already destroyed and subscribes to the arrival
 * events of convoy groups. Begin starts listening to enemy kills and may succeed at once. Kills
 * update the counters and refresh the HUD through ConditionChanged, while convoy targets reaching
 * their destination count toward failure.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class DestroyTargetsCondition : ObjectiveCondition
{
	public uint destroyedTargets
	{
		get;
		protected set;
	}

	/// <summary>
	/// One counter per group, in the same order as destructibles; it is read only when
	/// useSeperateRequiredTargets is set.
	/// </summary>
	public uint[]			groupDestroyedTargets
	{
		get;
		protected set;
	}

	public readonly uint	requiredTargets;
	public readonly uint[]	groupRequiredTargets;
	public readonly bool	useSeperateRequiredTargets;

	public readonly MissionDestructibles[] destructibles;
	private readonly Transform[] targets;

	public uint DestinationReachedTargets => destinationReachedTargets;
	uint destinationReachedTargets = 0;

	/// <summary>
	/// Every item is registered as a target enemy here, at construction, whether or not Begin is
	/// ever called.
	/// </summary>
	public DestroyTargetsCondition(
		MissionDestructibles[] _destructibles,
		uint _requiredTargets,
		bool _useSeperateRequiredTargets,
		uint[] _groupRequiredTargets
	)
	{
		requiredTargets = _requiredTargets;
		groupRequiredTargets = _groupRequiredTargets;
		useSeperateRequiredTargets = _useSeperateRequiredTargets;

		destructibles = _destructibles;
		var transforms = new List<Transform>();

		destroyedTargets = 0;
		groupDestroyedTargets = new uint[_destructibles.Length];

		// Seeds the totals from items destroyed before this condition exists, e.g. groups with 1
		// and 2 destroyed items give destroyedTargets 3.
		for (var groups = 0; groups < _destructibles.Length; ++groups)
		{
			destroyedTargets += _destructibles[groups].DestroyedItems;
			groupDestroyedTargets[groups] = _destructibles[groups].DestroyedItems;

			for (var destructibles = 0; destructibles < _destructibles[groups].DestructibleItems.Length; ++destructibles)
			{
				transforms.Add(_destructibles[groups].DestructibleItems[destructibles]);
				EventManager.RegisterTargetEnemy(_destructibles[groups].DestructibleItems[destructibles]);
			}

			// Only convoy groups raise arrival events, and TargetsReachedDestination has no active
			// check, so arrivals count even before Begin.
			ConvoyObjective convoy = _destructibles[groups] as ConvoyObjective;
			if (convoy != null)
			{
				convoy.TargetsReachedDestinationChanged += TargetsReachedDestination;
			}
		}

		targets = transforms.ToArray();
	}

	public override void Begin()
	{
		EventManager.OnEnemyKilled += OnTargetKilled;
		base.Begin();

		// In separate mode every group must reach its own requirement, so groupRequiredTargets
		// needs at least as many entries as destructibles; checking here lets a condition whose
		// targets are already gone succeed at once.
		if (useSeperateRequiredTargets)
		{
			bool completed = true;

			for (var groups = 0; groups < destructibles.Length; ++groups)
				completed = groupDestroyedTargets[groups] >= groupRequiredTargets[groups] && completed;

			if (completed)
				TargetsDestroyed();
		}
		else if (destroyedTargets >= requiredTargets)
		{
			TargetsDestroyed();
		}
	}

	public override void Stop()
	{
		EventManager.OnEnemyKilled -= OnTargetKilled;
		base.Stop();
	}

	void TargetsReachedDestination(Transform target)
	{
		// The arrival of a target from another objective's convoy is ignored.
		if (targets.FirstOrDefault(x => x == target) == null)
		{
			// That specific target was not registered with this objective
			// Ignore it.
			return;
		}

		destinationReachedTargets++;

		// Arrivals are measured against requiredTargets: with requiredTargets 3, the third
		// registered convoy target to arrive fails the condition, raising the global event first
		// and then the objective's.
		if (destinationReachedTargets >= requiredTargets)
		{
			// Failed
			GlobalConditionFail?.Invoke();
			ConditionFail?.Invoke();
		}
	}

	void OnTargetKilled(Transform targetTransform)
	{
		// Kills before Begin or after Stop are ignored.
		if (_active)
		{
			// Each matching item adds one to its group's counter; the completion check then runs
			// after every enemy kill, matching or not.
			if (useSeperateRequiredTargets)
			{
				for (int groups = 0; groups < destructibles.Length; ++groups)
				{
					for (int destructibles = 0; destructibles < this.destructibles[groups].DestructibleItems.Length; ++destructibles)
					{
						if (targetTransform == this.destructibles[groups].DestructibleItems[destructibles])
						{
							this.groupDestroyedTargets[groups] += 1;
							ConditionChanged();
						}
					}
				}

				var completed = true;

				for (var groups = 0; groups < destructibles.Length; ++groups)
					completed = groupDestroyedTargets[groups] >= groupRequiredTargets[groups] && completed;

				if (completed)
					TargetsDestroyed();

			}
			else
			{
				// A transform listed more than once is counted once per listing.
				for (int currentTarget = 0;
					currentTarget < targets.Length;
					++currentTarget)
				{
					if (targetTransform == targets[currentTarget])
					{
						destroyedTargets += 1;
						ConditionChanged();

						if (destroyedTargets >= requiredTargets)
							TargetsDestroyed();
					}
				}
			}
		}
	}

	void TargetsDestroyed()
	{
		// Unsubscribes first, so no further kills are counted once success is reported.
		EventManager.OnEnemyKilled -= OnTargetKilled;
		GlobalConditionSuccess?.Invoke();
		ConditionSuccess?.Invoke();
	}

	public override int GetConditionAmount()
	{
		// One HUD row per group in separate mode, otherwise one.
		return useSeperateRequiredTargets ? destructibles.Length : 1;
	}

	public override List<string> GetPrefixes()
	{
		List<string> prefixes = new List<string>();

		// Label priority is the localised ID, then the raw Description, then the default localised
		// key, which gets no trailing space.
		if (useSeperateRequiredTargets)
		{
			for (int currentObjective = 0;
				currentObjective < destructibles.Length;
				++currentObjective)
			{
				string prefix = string.Empty;

				if (!string.IsNullOrEmpty(destructibles[currentObjective].LocalisedID))
				{
					prefix = I2.Loc.ScriptLocalization.Get(destructibles[currentObjective].LocalisedID) + " ";
				}
				if (!string.IsNullOrEmpty(destructibles[currentObjective].Description) && string.IsNullOrEmpty(prefix))
				{
					prefix = destructibles[currentObjective].Description + " ";
				}
				if (string.IsNullOrEmpty(prefix))
					prefix = I2.Loc.ScriptLocalization.Get("Objectives/Destroy Targets Objective");

				prefixes.Add(prefix);
			}
		}
		else
		{
			// Combined mode takes its label from the first group only.
			string prefix = string.Empty;
			if (destructibles.Length > 0)
			{
				if (!string.IsNullOrEmpty(destructibles[0].LocalisedID))
				{
					prefix = I2.Loc.ScriptLocalization.Get(destructibles[0].LocalisedID) + " ";
				}
				if (!string.IsNullOrEmpty(destructibles[0].Description) && string.IsNullOrEmpty(prefix))
				{
					prefix = destructibles[0].Description + " ";
				}
			}
			if (string.IsNullOrEmpty(prefix))
				prefix = I2.Loc.ScriptLocalization.Get("Objectives/Destroy Targets Objective");

			prefixes.Add(prefix);
		}

		return prefixes;
	}

	public override List<string> GetSuffix()
	{
		List<string> suffix = new List<string>();

		if (useSeperateRequiredTargets)
		{
			for (int groups = 0; groups < groupRequiredTargets.Length; ++groups)
			{
				// Progress is capped at the requirement, e.g. 7 of 5 destroyed shows 5/5 in green
				// and 2 of 5 shows 2/5 in orange.
				var color = groupDestroyedTargets[groups] < groupRequiredTargets[groups] ? "<color=orange>" : "<color=green>";
				suffix.Add(color + Mathf.Min(groupDestroyedTargets[groups], groupRequiredTargets[groups]) + "/" + groupRequiredTargets[groups] + "</color>");
			}
		}
		else
		{
			var color = destroyedTargets < requiredTargets ? "<color=orange>" : "<color=green>";
			suffix.Add(color + Mathf.Min(destroyedTargets, requiredTargets) + "/" + requiredTargets + "</color>");
		}

		return suffix;
	}
}
