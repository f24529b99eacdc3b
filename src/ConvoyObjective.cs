using System;
using UnityEngine;

// Convoy targets that drive to a destination: each one that comes within ReachDistance of it is
// reported once through TargetsReachedDestinationChanged.
public class ConvoyObjective : MissionDestructibles
{
	public Transform Destination;
	public float ReachDistance = 10f;

	public event Action<Transform> TargetsReachedDestinationChanged;

	bool[] reached;

	void Update()
	{
		if (Destination == null)
			return;
		if (reached == null)
			reached = new bool[DestructibleItems.Length];

		for (int i = 0; i < DestructibleItems.Length; i++)
		{
			Transform item = DestructibleItems[i];
			if (reached[i] || item == null || (item.position - Destination.position).magnitude > ReachDistance)
				continue;

			reached[i] = true;
			TargetsReachedDestinationChanged?.Invoke(item);
		}
	}
}
