/*
 * Weapon slot on the player's tank. When Controllable, it fires on fire input and turns its guns
 * with the camera yaw. Otherwise it acts as a CPU gun: it adds a 250-unit trigger sphere to find
 * enemies, fires at what that sphere reports, and turns its guns toward the current target in
 * FixedUpdate. FireCommand aims at the current target if there is one, else along a raycast from
 * the aim screen point.
 */
using UnityEngine;
using WelbeVel.Utility;
using WelbeVel;

public partial class PlayerFireable : Fireable 
{	
	private Vector2 screenPos;
	private Vector2 AimPos;
	private Transform curTarget;
	private DifficultyType difficulty;

	public PlayerFireable()
	{
		screenPos = Vector2.zero;
	}

	private void OnEnable()
	{
		EventManager.OnAimPositionChanged += EventManager_OnAimChanged;
		EventManager.OnPickup += EventManager_OnPickup;
		// Controllable is set only after the component is added, so Start subscribes first;
		// an enable after a disable subscribes again.
		if (Controllable)
		{
			EventManager.OnTargetChanged += EventManager_OnTargetChanged;
			EventManager.OnFireInput += FireCommand;
			EventManager.OnCameraYawChanged += EventManager_OnCameraYawChanged;
		}
	}

	protected override void Start()
	{
		base.Start();

		EventManager.RequestTargettingPosition(SetTargettingPosition);

		if (Controllable)
		{
			EventManager.OnTargetChanged += EventManager_OnTargetChanged;
			EventManager.OnFireInput += FireCommand;
			EventManager.OnCameraYawChanged += EventManager_OnCameraYawChanged;
		}
		else
		{
			GameObject detection = new GameObject();
			detection.transform.parent = transform;
			detection.transform.localPosition = Vector3.zero;
			detection.transform.localEulerAngles = Vector3.zero;
			detection.layer = LayerMask.NameToLayer("EnemyDetection");
			detection.name = "EnemyDetection" + SlotType;
			SphereCollider col = detection.AddComponent<SphereCollider>();
			col.radius = 250;
			col.isTrigger = true;

			EnemyDetection enemyDetection = detection.AddComponent<EnemyDetection>();
			enemyDetection.FireOnEnemy.AddListener(AutomaticFireOnTarget);
		}
		// Read once here; FireCommand uses it to lead moving tanks only on Easy.
		difficulty = (DifficultyType)Singleton<LoadInScenes>.Instance.Difficulty;
	}

	private void OnDisable()
	{
		if (Controllable)
		{
			EventManager.OnTargetChanged -= EventManager_OnTargetChanged;
			EventManager.OnFireInput -= FireCommand;
			EventManager.OnCameraYawChanged -= EventManager_OnCameraYawChanged;
		}

		EventManager.OnAimPositionChanged -= EventManager_OnAimChanged;
		EventManager.OnPickup -= EventManager_OnPickup;
	}

	private void EventManager_OnAimChanged(Vector2 pos)
	{
		AimPos = pos;
	}

	private void EventManager_OnPickup(PickupType pickup, float value)
	{
		if (pickup != PickupType.DamageIncrease)
			return;

		// The increase is damage times the pickup value: damage 40 with value 0.5 passes 20,
		// together with 10, to IncreaseDamage.
		IncreaseDamage(damage * value, 10);
	}

	private void SetTargettingPosition(Vector2 pos)
	{
		screenPos = pos;
	}

	private void EventManager_OnTargetChanged(Transform target)
	{
		curTarget = target;
	}

	void EventManager_OnCameraYawChanged(float angle)
	{
		for (int i = 0; i < Guns.Count; i++)
			Guns[i].Rotate(angle);
	}

	//Rotate guns to face enemy if this is a cpu player
    private void FixedUpdate()
    {
        if (!Controllable)
        {
			if (curTarget != null)
			{
	            float angle = Quaternion.LookRotation(curTarget.position - transform.position).eulerAngles.y;
	            EventManager_OnCameraYawChanged(angle);
			}
        }
    }

	void AutomaticFireOnTarget(Transform target)
	{
		// The reported target becomes curTarget, which FixedUpdate also uses to turn the guns.
		curTarget = target;
		if (target != null)
			FireCommand();
	}

	void FireCommand()
	{
		Vector3 targetPosition;
		if (curTarget != null)
		{
			targetPosition = curTarget.position;
			if (difficulty == DifficultyType.Easy)
				targetPosition = GetProjectedPosition();
			// GetProjectedPosition returns Vector3.zero when the target has no EnemyTankAI, and
			// that zero falls back to the target's own position; the shot aims 1.5 units above it.
			targetPosition = targetPosition != Vector3.zero ? targetPosition : curTarget.position;

			FireOnTarget(targetPosition + Vector3.up * 1.5f, 0, curTarget);

			return;
		}
		
		RaycastHit hit;
		var ray = Camera.main.ScreenPointToRay(AimPos);
		// With no target, a ray from the camera through AimPos is cast against FireLayer. A hit
		// fires at the hit point with the collider's parent as target; a miss fires at a point
		// 1000 units along the ray from this object.
		if (Physics.Raycast(ray, out hit, Mathf.Infinity, FireLayer))
		{
            Debug.DrawLine(ray.origin, hit.point, Color.cyan);

			FireOnTarget((hit.point), hit.distance, hit.collider.transform.parent);
		}
		else
		{
            OnFireCommand(transform.position + ray.direction * 1000, null, true);
            Debug.DrawLine(ray.origin, ray.direction * 1000, Color.yellow);
        }
	}

	private void FireOnTarget(Vector3 position, float distance, Transform target)
	{
		OnFireCommand(position, target, true);
	}

	private Vector3 GetProjectedPosition()
	{
		EnemyTankAI ai = curTarget.GetComponent<EnemyTankAI>();
		if (ai == null)
			return Vector3.zero;

		Vector3 forward = curTarget.transform.forward;
		float speed = ai.VehicleController.speed;
		// Flight time is distance divided by 150, and the target is moved along its forward by
		// speed times that time times 1.5. For example, 300 units away at speed 20 gives 2 and a
		// point 60 units ahead.
		float distance = Vector3.Distance(curTarget.transform.position, this.transform.position);
		float projectileSpeed = 150f;
		float distanceTravel = distance / projectileSpeed;
		return curTarget.transform.position + (speed * distanceTravel) * 1.5f * forward;
	}

	public override void Attack(Vector3 targetPosition, Transform target = null, bool noSpread = false)
	{
		base.Attack(targetPosition, target, noSpread);
	}
	
	protected override void OnGunFired()
	{
		base.OnGunFired();

		// Only a controllable gun reports its fireRate through GunsFired.
		if (Controllable)
			EventManager.GunsFired(fireRate);
	}
	
	protected override GameObject SpawnProjectile()
	{
		GameObject go = EventManager.RequestSpawnProjectile(shell);
		
		SetLayer(go);
		
		return go;
	}

	protected override void SetLayer(GameObject go)
	{
		// Every shell from this slot goes on the PlayerFire layer, controllable or not.
		go.SetLayerRecursively(LayerMask.NameToLayer("PlayerFire"));
	}
}
