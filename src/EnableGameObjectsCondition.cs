/*
 * Activates a set of scene objects when started and succeeds only when MissionEvents raises
 * OnClearEnableGameObjectsCondition. Begin activates every object before subscribing; Stop
 * unsubscribes but leaves the objects active.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class EnableGameObjectsCondition : ObjectiveCondition
{
	public readonly string ObjectiveDescriptionKey;
	private readonly GameObject[] enableGameObjects;

	public EnableGameObjectsCondition(GameObject[] _enableGameObjects, string objectiveDescriptionKey)
	{
		enableGameObjects = _enableGameObjects;
		ObjectiveDescriptionKey = objectiveDescriptionKey;
	}

	public override void Begin()
	{
		base.Begin();

		for(int currentObject = 0;
			currentObject < enableGameObjects.Length;
			++currentObject)
		{
			enableGameObjects[currentObject].SetActive(true);
		}

		MissionEvents.OnClearEnableGameObjectsCondition += OnClearEnableGameObjectsCondition;
	}

	public override void Stop()
	{
		base.Stop();

		MissionEvents.OnClearEnableGameObjectsCondition -= OnClearEnableGameObjectsCondition;
	}

	private void OnClearEnableGameObjectsCondition()
	{
		// Raises only the objective's success event, not GlobalConditionSuccess.
		ConditionSuccess();
	}

	public override List<string> GetPrefixes()
	{
		var prefixes = new List<string>();
		// The key is returned as is, with no localisation lookup.
		prefixes.Add(ObjectiveDescriptionKey);
		return prefixes;
	}

	public override List<string> GetSuffix()
	{
		var suffix = new List<string>();
		suffix.Add(string.Empty);
		return suffix;
	}
}
