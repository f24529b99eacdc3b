/*
 * A ground unit built from its GroundType that can fight on either side. IsAlly decides whether it
 * registers as an ally or an enemy and which layer its model uses. Health and damage from the
 * enemy data are scaled by the EventManager's difficulty. Every slot mounts an AntiTankGun firing
 * flak through GroundFireable.
 */
using UnityEngine;
using WelbeVel;
using WelbeVel.Utility;

public partial class GroundEnemy : CharacterShip
{
	public TankType GroundType;
	public bool IsAlly;
	protected EnemyShipData shipData;
	protected PlayerShipData playerData;
	protected float difficultyModifier;

	public GroundEnemy()
	{
		difficultyModifier = 1;
	}
	protected override void Start()
	{
		base.Start();

        if (IsAlly)
            EventManager.RegisterAlly(transform);
        else
            EventManager.RegisterEnemy(transform);

        SpawnShip(GroundType.ToString());
    }

    protected override void InitializeShip(ShipObject obj)
	{
        shipData = obj.EnemyData as EnemyShipData;
        playerData = obj.ShipData as PlayerShipData;
        if (shipData != null)
		{
			// Always asks the EventManager; there is no overridable modifier hook as Enemy has.
			difficultyModifier = EventManager.RequestDifficulty();
			// Speed is set on the unit itself rather than passed to setVehicleStats.
			Speed = shipData.Speed;
			Health h =  GetComponent<Health>();
			h.StartHealth = shipData.Health * difficultyModifier;
			h.ResetHealth();
		}
        base.InitializeShip(obj);
	}

	protected override GameObject GetGunForSlot(SlotType slot,bool controllable)
	{
        return Singleton<Database>.Instance.GetGun("AntiTankGun").Prefab;
    }

	protected override ProjectileType GetProjectileForSlot(SlotType slot)
	{
		return  ProjectileType.FlakCannon;
	}

	protected override void GetGunValues(SlotType slot, out float damage, out float fireRate, out float range)
	{
		if (shipData != null)
		{
			// Damage is split over the gun slots: Damage 80, modifier 1 and four slots give 20
			// each.
			damage = (shipData.Damage * difficultyModifier) / playerData.GunSlots.Count;
			fireRate = shipData.FireRate;
			range = shipData.Range;
		}
		else
		{
			damage = 0;
			fireRate = 0;
			range = 0;
		}

	}


    protected override void SetShipLayer(GameObject go)
    {
        if (IsAlly)
            go.SetLayerRecursively(LayerMask.NameToLayer("Ally"));
        else
            go.SetLayerRecursively(LayerMask.NameToLayer("Enemy"));
    }

    protected override Fireable AddFireableComponent()
    {
        return gameObject.AddComponent<GroundFireable>();
    }

	/// <summary>
	/// Left empty, so this unit does no navigation of its own.
	/// </summary>
	protected override void Navigation()
	{
	}
}
