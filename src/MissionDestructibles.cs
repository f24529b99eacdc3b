using UnityEngine;

// A group of scene targets an objective counts (destroy or protect). DestroyedItems counts the ones
// killed so far, so an objective that begins later starts from there.
public class MissionDestructibles : MonoBehaviour
{
	public string Description;
	public string LocalisedID;
	public Transform[] DestructibleItems;

	public uint DestroyedItems { get; private set; }

	protected virtual void OnEnable()
	{
		EventManager.OnEnemyKilled += OnItemKilled;
		EventManager.OnAllyKilled += OnItemKilled;
	}

	protected virtual void OnDisable()
	{
		EventManager.OnEnemyKilled -= OnItemKilled;
		EventManager.OnAllyKilled -= OnItemKilled;
	}

	void OnItemKilled(Transform item)
	{
		for (int i = 0; i < DestructibleItems.Length; i++)
			if (DestructibleItems[i] == item)
				DestroyedItems++;
	}
}
