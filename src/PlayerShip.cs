/*
 * The player's vehicle. It spawns the account's selected tank at the PlayerSpawner, scales armor,
 * speed and gun damage from upgrade levels, and turns input deltas from the EventManager into
 * clamped throttle, brake and steering. Update tilts and bobs the visual ShipObject, and
 * FixedUpdate feeds the throttle to the EVP VehicleController. Event subscriptions are added in
 * OnEnable and removed in OnDisable, which also zeroes the controller's throttle.
 */
using UnityEngine;
using WelbeVel;

public partial class PlayerShip : CharacterShip
{
    public float MaxSideBank;
    /// <summary>
    /// Peak forward tilt in degrees, scaled in Bank by a factor from 0.3 at rest to 1.3 at top
    /// speed.
    /// </summary>
    public float MaxForwardBank;
    public float ForwardBankSpeed;
    public float SideBankSpeed;
    public AnimationCurve BankCurve;
    public Transform ShipObject;

    private EVP.VehicleController edyController;
    /// <summary>
    /// Either +1 or -1. Bank flips it each time the forward tilt reaches its target, which rocks
    /// the hull back and forth.
    /// </summary>
    private float forwardBankDir;
    /// <summary>
    /// These eased values move toward their targets in Bank each frame.
    /// </summary>
    private float currentSideBank;
    private float currentForwardBank;
    private float currentBuoyancy;

    public PlayerShip()
    {
        MaxSideBank = 10;
        MaxForwardBank = 3;
        ForwardBankSpeed = 1;
        SideBankSpeed = 10;
        forwardBankDir = 1;
    }
    public override bool IsPlayerController
    {
        get 
        {
            return true;
        }
    }
    protected override void OnEnable()
    {
        base.OnEnable();

        // Fetched here because FixedUpdate and OnDisable write to it; the controller must sit on
        // this same object.
        edyController = GetComponent<EVP.VehicleController>();
        EventManager.OnBrakeInputChanged += EventManager_OnBrakeInputChanged;
        EventManager.OnSteeringInputChanged += EventManager_OnSteeringInputChanged;
        EventManager.OnThrottleInputChanged += EventManager_OnThrottleInputChanged;
        EventManager.OnRequestPlayer += EventManager_OnRequestPlayer;
        EventManager.OnRequestSpecialDamage += EventManager_OnRequestSpecialDamage;
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        EventManager.OnBrakeInputChanged -= EventManager_OnBrakeInputChanged;
        EventManager.OnSteeringInputChanged -= EventManager_OnSteeringInputChanged;
        EventManager.OnThrottleInputChanged -= EventManager_OnThrottleInputChanged;
        EventManager.OnRequestPlayer -= EventManager_OnRequestPlayer;
        EventManager.OnRequestSpecialDamage -= EventManager_OnRequestSpecialDamage;
        // Leaves the vehicle with no throttle while this component is off.
        edyController.throttleInput = 0;
    }

    protected override void Update()
    {
        base.Update();
        Bank();
        Navigation();
    }

    // The vehicle drives at the speed Navigation settled on; Navigation turns the hull itself.
    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        // Example: a currentSpeed of 6 with Speed 12 gives a throttle input of 0.5.
        edyController.throttleInput = currentSpeed / Speed;
    }

    // The player's saved ship is spawned at the spawn point and set up from its upgrades.
    protected override void Start()
    {
        base.Start();
        // Without a PlayerSpawner, the ship keeps its scene position.
        PlayerSpawner spawner = FindObjectOfType<PlayerSpawner>();
        if (spawner != null)
            transform.SetPositionAndRotation(spawner.transform.position, spawner.transform.rotation);
        // The Account's current ship index picks the Database tank whose ID is spawned.
        SpawnShip(Singleton<Database>.Instance.Tanks[Singleton<Account>.Instance.CurrentShipIndex].ID);
        EventManager.RegisterPlayer(transform);
    }

    protected override void InitializeShip(ShipObject obj)
    {
        // Base setup runs first; armor then replaces the starting health, and the speed upgrade
        // sets the vehicle speed.
        base.InitializeShip(obj);

        Health health = GetComponent<Health>();
        health.StartHealth = setVehicleStats.GetArmor(GetUpgradeFactor(UpgradeSlotType.Armor));
        health.ResetHealth();
        setVehicleStats.PassVehicleSpeed(GetUpgradeFactor(UpgradeSlotType.Speed));

        // Special weapons in the children take their damage from the main gun, so they follow its
        // upgrade.
        foreach (SpecialFireable special in GetComponentsInChildren<SpecialFireable>())
            special.InitializeSpecial(GetMainDamage());

        SpawnFlag();
    }

    // An upgrade slot's stat between the ship's minimum and maximum, by its level out of 5.
    private float GetUpgradeFactor(UpgradeSlotType slot)
    {
        PlayerShipData playerData = (PlayerShipData)Data;
        // Example: min 100, max 300 and level 2 give Lerp(100, 300, 0.4) = 180. Mathf.Lerp clamps
        // t, so levels past 5 stay at the maximum.
        return Mathf.Lerp(playerData.GetUpgradeLevel(slot), playerData.GetUpgradeLevel(slot, true), ShipStats.GetUpgrade(slot).Level / 5f);
    }

    private float GetMainDamage()
    {
        return setVehicleStats.GetPrimaryDamage(GetUpgradeFactor(UpgradeSlotType.PrimairyGun));
    }

    protected override void GetGunValues(SlotType slot, out float damage, out float fireRate, out float range)
    {
        // A slot type with no modifier entry gets a default GunSlotTypeModifier.
        GunSlotTypeModifier modifier = ((PlayerShipData)Data).GetGunModifiers(slot);
        bool controllable = Data.GunSlots.Find(x => x.SlotType == slot).Controllable;

        // Controllable slots use main-gun damage and the others the automatic gun's, each times
        // DamageMultiplier; 40 main damage at 1.5 gives 60.
        damage = (controllable ? GetMainDamage() : setVehicleStats.GetAutomaticDamage(GetUpgradeFactor(UpgradeSlotType.SecondaryGun))) * modifier.DamageMultiplier;
        fireRate = modifier.FireRate;
        range = modifier.Range;
    }

    // The gun a slot shows for its upgrade level, as the garage shows it.
    protected override GameObject GetGunForSlot(SlotType slot, bool controllable)
    {
        UpgradeSlotType upgradeSlotType = controllable ? UpgradeSlotType.PrimairyGun : UpgradeSlotType.SecondaryGun;
        ShipDataObject.GunSlot gunSlot = Data.GunSlots.Find(x => x.SlotType == slot);

        // Maps level 0 to 5 onto the gun list. With 3 names, level 5 gives 2 (the last), level 3
        // gives round(0.8) = 1, and level 0 gives -1, which is clamped to 0.
        int index = Mathf.RoundToInt(ShipStats.GetUpgrade(upgradeSlotType).Level / 5f * gunSlot.UpgradeGunNames.Length - 1);
        index = Mathf.Clamp(index, 0, gunSlot.UpgradeGunNames.Length - 1);
        return Singleton<Database>.Instance.GetGun(gunSlot.UpgradeGunNames[index]).Prefab;
    }

    // Every gun slot fires flak shells, as the enemies' do.
    protected override ProjectileType GetProjectileForSlot(SlotType slot)
    {
        return ProjectileType.FlakCannon;
    }

    protected override Fireable AddFireableComponent()
    {
        return gameObject.AddComponent<PlayerFireable>();
    }

    protected override void OnSpeedChanged()
    {
        // Reports speed as a fraction of top speed, so 6 of 12 sends 0.5.
        EventManager.PlayerSpeedChanged(currentSpeed / Speed);
    }

    private Transform EventManager_OnRequestPlayer()
    {
        return transform;
    }

    // The flamethrower and the airstrike hit as hard as the main guns.
    private float EventManager_OnRequestSpecialDamage(SpecialType type)
    {
        // The type argument is not read.
        return GetMainDamage();
    }

    private void Bank()
    {
        // The side tilt target is 10 degrees against the steering: full right steer (1) aims for
        // -10.
        float sideBank = 10f * -steerInput;

        if (sideBank != currentSideBank)
        {
            // Leaning further eases at SideBankSpeed, and easing back toward level is five times
            // faster; the default 10 gives 10 versus 50 degrees per second.
            float spd = Mathf.Abs(sideBank) > Mathf.Abs(currentSideBank) ? SideBankSpeed : SideBankSpeed * 5f;
            currentSideBank = Mathf.MoveTowards(currentSideBank, sideBank, Time.deltaTime * spd); //makes sure the view is not to rotated the left and right
        }
        // The speed factor runs from 0.3 at rest to 1.3 at or past top speed; half speed gives
        // 0.8, and Abs counts reverse too.
        float maxSpeedOrZero = 0.3f + Mathf.Clamp01(Mathf.Abs(currentSpeed) / Speed);

        float bankSpeed = ForwardBankSpeed * maxSpeedOrZero;
        // Example: MaxForwardBank 3 at full speed aims for 3.9 or -3.9 degrees.
        float forwardBank = MaxForwardBank * forwardBankDir * maxSpeedOrZero;

        // MoveTowards lands exactly on the target, so the equality holds and the direction flips.
        if (forwardBank != currentForwardBank)
            currentForwardBank = Mathf.MoveTowards(currentForwardBank, forwardBank, Time.deltaTime * maxSpeedOrZero * bankSpeed);
        else
            forwardBankDir *= -1;

        // The vertical bob target is half the speed factor, follows the tilt's direction, and
        // eases at half its rate.
        float buoyancy = 0.5f * forwardBankDir * maxSpeedOrZero;
        if (buoyancy != currentBuoyancy)
            currentBuoyancy = Mathf.MoveTowards(currentBuoyancy, buoyancy, Time.deltaTime * bankSpeed * maxSpeedOrZero * 0.5f);

        // The curve input is |current / target|. It is 1 right after a flip, falls to 0 as the
        // tilt crosses level, and rises back to 1 at the other extreme.
        float forwardBankMod = BankCurve.Evaluate(Mathf.Abs(currentForwardBank / forwardBank));

        // Pitch and roll go to the visual ShipObject only, and its yaw is kept.
        ShipObject.transform.localEulerAngles = new Vector3(forwardBankMod * currentForwardBank, ShipObject.transform.localEulerAngles.y, currentSideBank);
        ShipObject.transform.localPosition = new Vector3(ShipObject.transform.localPosition.x, forwardBankMod * currentBuoyancy, ShipObject.transform.localPosition.z);
    }
	private void EventManager_OnThrottleInputChanged(float input)
	{
		// Inputs arrive as deltas and accumulate, and throttle and brake stay within 0 to 1.
		throttleInput = Mathf.Clamp01(throttleInput + input);
	}
	private void EventManager_OnBrakeInputChanged(float input)
	{
		brakeInput = Mathf.Clamp01(brakeInput + input);
	}
	private void EventManager_OnSteeringInputChanged(float input)
	{
		// Steering stays within -1 to 1, so 0.8 plus 0.5 gives 1.
		steerInput = Mathf.Clamp(steerInput + input,-1,1);
	}
}
