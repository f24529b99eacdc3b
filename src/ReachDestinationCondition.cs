/*
 * Succeeds when something enters a trigger sphere placed on the destination. Begin adds a
 * TriggerObject of radius 25 on the PlayerTriggers layer and registers the destination with
 * EventManager. The first trigger entry reports success and unregisters the destination.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class ReachDestinationCondition : ObjectiveCondition
{
	private float triggerRadius;
	private readonly Transform targetDestination;
	private TriggerObject triggerObject;

	public ReachDestinationCondition(Transform _targetDestination)
	{
		triggerRadius = 25; //If you want to change the size of the TriggerObject, do it here mate :D
		targetDestination = _targetDestination;
	}

	public override void Begin()
	{
		triggerObject = targetDestination.gameObject.AddComponent<TriggerObject>();
		triggerObject.SetLayer(LayerMask.NameToLayer("PlayerTriggers"));
		triggerObject.SetRadius(triggerRadius);
		triggerObject.OnTriggerEnterEvent += DestinationReached;
		EventManager.RegisterDestination(targetDestination);
		base.Begin();
	}

	/// <summary>
	/// Relies on Begin having created triggerObject.
	/// </summary>
	public override void Stop()
	{
		triggerObject.OnTriggerEnterEvent -= DestinationReached;
		EventManager.UnregisterDestination(targetDestination);
		base.Stop();
	}

	private void DestinationReached()
	{
		// Unhooked first, so later entries do not report success again.
		triggerObject.OnTriggerEnterEvent -= DestinationReached;
		GlobalConditionSuccess?.Invoke();
		ConditionSuccess?.Invoke();
		EventManager.UnregisterDestination(targetDestination);
	}

	public override List<string> GetPrefixes()
	{
		var prefixes = new List<string>();
		prefixes.Add(I2.Loc.ScriptLocalization.Get("Objectives/Reach Destination Objective"));
		return prefixes;
	}

	public override List<string> GetSuffix()
	{
		var suffix = new List<string>();
		suffix.Add(string.Empty);
		return suffix;
	}
}
