/*
 * A special-weapon launcher that fires when the EventManager reports its SpecialType was used. A
 * torpedo sends three shots to points ahead along the camera's level forward direction, 50 units
 * apart sideways, and a missile fires one shot at its own position. Damage is reset to 100 on
 * every enable, and InitializeSpecial rescales it from the main gun.
 */
using UnityEngine;
using WelbeVel.Utility;

public partial class SpecialFireable : Fireable
{
	public SpecialType SpecialPowerType;

	void OnEnable()
	{
		EventManager.OnSpecialUsed += EventManager_OnSpecialUsed;
		damage = 100f;
	}
	void OnDisable()
	{
		EventManager.OnSpecialUsed -= EventManager_OnSpecialUsed;
	}

	void EventManager_OnSpecialUsed(SpecialType type, int amount)
	{
		// Only the matching type fires, and the amount is not read.
		if (type == SpecialPowerType)
			FireSpecial();
	}

	public void InitializeSpecial(float mainDamage)
	{
		switch (SpecialPowerType)
		{
		case SpecialType.Torpedo:
			// Example: main damage 40 gives torpedoes 60 and missiles 40; any other type keeps
			// 100.
			damage = mainDamage * 1.5f;
			break;
		case SpecialType.Missile:
			damage = mainDamage * 1f;
			break;
		}
	}
	void FireSpecial()
	{

		switch (SpecialPowerType)
		{
		case SpecialType.Torpedo:
			Transform mainCam = Camera.main.transform;
			Vector3 forward = Camera.main.transform.forward;
			// Zeroing y keeps the target level, and the vector is not normalized. A camera pitched
			// 30 degrees puts the target about 650 units ahead instead of 750.
			OnFireCommand(transform.position + new Vector3(forward.x, 0, forward.z) * 750 + mainCam.right * 50, null, true);
			OnFireCommand(transform.position + new Vector3(forward.x, 0, forward.z) * 750, null, true);
			OnFireCommand(transform.position + new Vector3(forward.x, 0, forward.z) * 750 - mainCam.right * 50, null, true);
			break;
		case SpecialType.Missile:
			OnFireCommand(transform.position, null, false);
			break;

		}
	}
	protected override GameObject SpawnProjectile()
	{
		GameObject projectileGO = EventManager.RequestSpawnProjectile(shell);
		// The spawned projectile is given this weapon's layer before it is returned.
		SetLayer(projectileGO);

		return projectileGO;
	}
	protected override void SetLayer(GameObject go)
	{
		// Missiles go on EnemyDetection, and torpedoes, airstrikes and any other type on
		// SpecialPower.
		string layer = "SpecialPower";
		switch(SpecialPowerType)
		{
		case SpecialType.Torpedo:
			layer = "SpecialPower";
			break;
		case SpecialType.Airstrike:
			layer = "SpecialPower";
			break;
		case SpecialType.Missile:
			layer = "EnemyDetection";
			break;
		}
		go.SetLayerRecursively(LayerMask.NameToLayer(layer));
	}
	protected override bool CanAttack(Gun gun)
	{
		// Allows firing whatever gun is passed.
		return true;
	}

}
