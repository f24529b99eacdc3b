/*
 * Base for AI units. Start registers the unit and spawns the model named by TankType.
 * InitializeShip takes stats from the ship object's enemy data and scales health and damage by a
 * difficulty modifier that subclasses may replace. Every slot's gun is the first gun name from the
 * ship data, the listed slots fire flak, and damage is split evenly over the gun slots.
 */
using UnityEngine;
using WelbeVel;
using WelbeVel.Utility;

public partial class Enemy : CharacterShip
{
    public TankType TankType;
    public bool IsBoss;
    protected EnemyShipData shipData;
    protected PlayerShipData playerData;
    /// <summary>
    /// Starts at 1, so values stay unscaled when the ship object carries no enemy data.
    /// </summary>
    protected float difficultyModifier;


	public Enemy()
	{
		difficultyModifier = 1;
	}
	protected override void Start()
	{
		base.Start();
		// Register is virtual, so AllyConvoy can add itself to the ally list instead.
		Register();

		SpawnShip(TankType.ToString());

    }
    protected virtual void Register()
    {
        EventManager.RegisterEnemy(transform);
    }


    protected override void InitializeShip(ShipObject obj)
    {
        // Stats come from EnemyData and the gun layout from ShipData; each cast yields null if the
        // asset is of another type.
        shipData = obj.EnemyData as EnemyShipData;
        playerData = obj.ShipData as PlayerShipData;
		if (shipData != null)
		{
            setVehicleStats.PassVehicleSpeed(shipData.Speed);
			difficultyModifier = GetDifficultyModifier();
			Health h = GetComponent<Health>();
			// Example: Health 200 with a modifier of 1.5 starts the unit at 300.
			h.StartHealth = shipData.Health * difficultyModifier;
			h.ResetHealth();
		}
		// Base setup runs only after shipData, playerData and the modifier are set.
		base.InitializeShip(obj);
	}

	protected virtual float GetDifficultyModifier()
	{
		// EndlessAI overrides this to return its own stat modifier.
		return EventManager.RequestDifficulty();
	}

	protected override GameObject GetGunForSlot(SlotType slot,bool controllable)
	{
		GameObject gunPrefab = null;
        // The slot is ignored: every slot gets the prefab of the first gun name in the first gun
        // slot of playerData.
        gunPrefab = Singleton<Database>.Instance.GetGun(playerData.GunSlots[0].UpgradeGunNames[0]).Prefab;
        return gunPrefab;
	}

	protected override ProjectileType GetProjectileForSlot(SlotType slot)
	{
		ProjectileType projectileType = ProjectileType.None;
		// Each slot listed here fires flak; any other slot returns None.
		switch (slot)
		{
		case SlotType.MainGunsA1:
			projectileType = ProjectileType.FlakCannon;
			break;
		case SlotType.MainGunsA2:
			projectileType = ProjectileType.FlakCannon;
			break;
		case SlotType.SideGunsB:
			projectileType = ProjectileType.FlakCannon;
			break;
		case SlotType.SideGunsC:
			projectileType = ProjectileType.FlakCannon;
			break;
		case SlotType.SideGunsD:
			projectileType = ProjectileType.FlakCannon;
			break;
		case SlotType.JPMainGunsA1:
			projectileType = ProjectileType.FlakCannon;
			break;
		case SlotType.JPSideGunsB2:
			projectileType = ProjectileType.FlakCannon;
			break;
		case SlotType.JPSideGunsC:
			projectileType = ProjectileType.FlakCannon;
			break;
		case SlotType.JPSideGunsD:
			projectileType = ProjectileType.FlakCannon;
			break;
		}
		return projectileType;
	}
	

	protected override void GetGunValues(SlotType slot, out float damage, out float fireRate, out float range)
	{
		if (shipData != null)
        {
            // Example: Damage 60, a modifier of 1.5 and three gun slots give 30 per slot.
            damage = (shipData.Damage * difficultyModifier) / playerData.GunSlots.Count;
            fireRate = shipData.FireRate;
            range = shipData.Range;
        }
        else
		{
			// With no enemy data, damage, fire rate and range are all zero.
			damage = 0;
			fireRate = 0;
			range = 0;
		}

		switch (slot)
		{
		case SlotType.MainGunsA1:
			break;
		case SlotType.MainGunsA2:
			break;
		case SlotType.SideGunsB:
			break;
		case SlotType.SideGunsC:
			break;
		case SlotType.SideGunsD:
			break;
		}
	}

    protected override void SetShipLayer(GameObject go)
    {
        go.SetLayerRecursively(LayerMask.NameToLayer("Enemy"), LayerMask.NameToLayer("Wheels"));
    }

    protected override Fireable AddFireableComponent()
    {
        // EndlessAI looks up these components to raise their difficulty.
        return gameObject.AddComponent<EnemyFireable>();
    }
}
