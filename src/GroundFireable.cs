/*
 * Automatic weapon slot. Start builds a child trigger sphere as wide as the gun's range that
 * reports enemies. Each report fires at that target and turns every gun toward it. Shells are
 * requested from EventManager and put on a fire layer.
 */
using UnityEngine;
using WelbeVel.Utility;
using UnityEngine.Events;

public class GroundFireable : Fireable
{
	protected override void Start()
	{
		base.Start();
		var detection = new GameObject();
		detection.transform.parent = transform;
		detection.transform.localPosition = Vector3.zero;
		detection.transform.localEulerAngles = Vector3.zero;
		detection.layer = LayerMask.NameToLayer("PlayerTriggers");
		// The name carries SlotType so that OnEnable and OnDisable can find this slot's detection
		// object again.
		detection.name = "EnemyDetection" + SlotType;
		var col = detection.AddComponent<SphereCollider>();
		col.radius = range;
		col.isTrigger = true;

		var enemyDetection = detection.AddComponent<EnemyDetection>();
		enemyDetection.FireOnEnemy.AddListener(AutomaticFireOnTarget);
	}

	// Start makes this slot's detection and listens to it; an enable after a disable listens again.
	private void OnEnable()
	{
		var detection = transform.Find("EnemyDetection" + SlotType);
		if (detection != null) detection.GetComponent<EnemyDetection>().FireOnEnemy.AddListener(AutomaticFireOnTarget);
	}

	private void OnDisable()
	{
		var detection = transform.Find("EnemyDetection" + SlotType);
		if (detection != null) detection.GetComponent<EnemyDetection>().FireOnEnemy.RemoveListener(AutomaticFireOnTarget);
	}

	void AutomaticFireOnTarget(Transform target)
	{
		// A null report is ignored, so nothing fires when the detector has no target.
		if (target != null)
			OnFireCommand(target.position, target);
	}

	protected override void OnFireCommand(Vector3 targetPosition, Transform target = null, bool noSpread = false)
	{
		base.OnFireCommand(targetPosition, target);
		
		// Only the yaw of the direction to the target is used; a target straight along +X from the
		// gun gives 90 degrees.
		float angle = Quaternion.LookRotation(targetPosition - transform.position).eulerAngles.y;
		
		for (int i = 0; i < Guns.Count; i++)
			Guns[i].Rotate(angle);
	}
	
	protected override GameObject SpawnProjectile()
	{
		GameObject go = EventManager.RequestSpawnProjectile(shell);
			
		SetLayer(go);
		
		return go;
	}

	// The shells fly on the fire layer of the gun's side: an ally gun's as the player's.
	protected override void SetLayer(GameObject go)
	{
		go.SetLayerRecursively(LayerMask.NameToLayer(gameObject.layer == LayerMask.NameToLayer("Ally") ? "PlayerFire" : "EnemyFire"));
	}
}
