/*
 * Builds a ship from a database entry. SpawnShip looks up the ID and takes the prefab's ship data.
 * For player-controlled ships it loads saved stats. It then instantiates the hull under
 * SpawnParent (or this transform) and turns each gun slot into a Fireable component with one
 * spawned gun per slot location. Subclasses choose the gun prefab, projectile, sound, gun values
 * and layer through virtual hooks; the base hooks return empty defaults, so a plain CharacterShip
 * gets Fireables with no guns. Stats are stored per ship ID as XML through SecurePlayerPrefs, and
 * saving calls ShipStatsChanged to notify listeners.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using WelbeVel.Serialize;

public partial class CharacterShip : Ship {
    public ShipDataObject Data;
    public ShipStats ShipStats;
    public string ShipID;
    public Transform SpawnParent;
    public UnityEngine.AI.NavMeshAgent Navigator;
    public LayerMask FireLayer;
    public float shipThrottleInput;
    public float shipBrakeInput;
    public float shipSteeringInput;
    public event Action OnShipStatsChanged;
    /// <summary>
    /// Holds one Fireable per gun slot, in the order of Data.GunSlots. InitializeShip fills it and
    /// Fireables exposes it.
    /// </summary>
    protected List<Fireable> _fireables;
    protected SetVehicleStats setVehicleStats;
    protected FlagSpawner flagSpawner;

    public CharacterShip() { _fireables = new List<Fireable>(); }

    public List<Fireable> Fireables { get { return _fireables; } }
    public virtual bool IsPlayerController { get { return false; } }

    /// <summary>
    /// When the database has no entry for ID, the method only writes a log line and leaves ShipID,
    /// Data and the hull as they were.
    /// </summary>
    public virtual void SpawnShip(string ID) {
        var info = WelbeVel.Singleton<Database>.Instance.GetTank(ID);

        setVehicleStats = GetComponent<SetVehicleStats>();

        if (info != null) {
            ShipID = ID;

            ShipObject obj = info.Prefab.GetComponent<ShipObject>();
            if (obj != null)
                Data = obj.ShipData;

            // Stats load after Data is set, so Load's default path can read the prefab data. They
            // also load before the hull and guns are built, so subclass hooks that InitializeShip
            // calls, such as gun choice, can read ShipStats.
            if (IsPlayerController)
                Load();
            InstantiateShip(info.Prefab);
            if (obj != null)
                InitializeShip(obj);

            var track = GetComponent<TrackMovement>();
            if (track != null)
                track.Initialize();
        }
        else
            Debug.Log("No data object was found with ID: " + ID);
    }

    protected virtual void InitializeShip(ShipObject obj) {
        ShipDataObject shipDataObject = obj.ShipData;
        if (shipDataObject == null)
            return;

        Data = shipDataObject;

        // Each gun slot yields one Fireable. A slot with three Locations gets one Fireable with
        // three Guns.
        for (int j = 0; j < shipDataObject.GunSlots.Count; j++) {
            Fireable fireable = AddFireableComponent();
            _fireables.Add(fireable);

            fireable.SlotType = shipDataObject.GunSlots[j].SlotType;
            fireable.Controllable = shipDataObject.GunSlots[j].Controllable;

            fireable.ProjectileType = GetProjectileForSlot(fireable.SlotType);
            fireable.FireLayer = FireLayer;
            fireable.FireClip = SetSoundForSlot(fireable.SlotType);

            float damage, fireRate, range;
            GetGunValues(fireable.SlotType, out damage, out fireRate, out range);
            fireable.SetGunValues(damage, fireRate, range, IsPlayerController);

            GameObject gun = GetGunForSlot(fireable.SlotType, fireable.Controllable);
            // When the hook returns no prefab, as the base does, the Fireable is kept with no guns
            // and OnMyGunUpdated is not called for it.
            if (gun == null)
                continue;

            // Locations, YRotation and RotationLimit are read with the same index k, so the last
            // two need at least as many entries as Locations.
            for (int k = 0; k < shipDataObject.GunSlots[j].Locations.Count; k++) {
                Transform spawnParent = SpawnParent != null ? SpawnParent : transform;
                var gunObj = Instantiate<GameObject>(gun, spawnParent);
                gunObj.transform.localPosition = shipDataObject.GunSlots[j].Locations[k];
                gunObj.transform.localEulerAngles = new Vector3(0, shipDataObject.GunSlots[j].YRotation[k], 0);

                Gun spawnedGun = gunObj.GetComponent<Gun>();
                spawnedGun.SetRotationLimit(shipDataObject.GunSlots[j].RotationLimit[k]);
                OnGunSpawned(spawnedGun);

                fireable.Guns.Add(spawnedGun);
            }

            fireable.OnMyGunUpdated();
        }
    }

    protected virtual void OnGunSpawned(Gun gun) {
    }

    /// <summary>
    /// Replaces a slot's guns with copies of gun at the slot's locations. A Fireable with that
    /// SlotType must already be on this GameObject, because First throws when none matches. Data
    /// must also list the slot, because FindIndex gives -1 otherwise.
    /// </summary>
    protected void SetGunForSlot(SlotType slot, GameObject gun) {
        var fireable = GetComponents<Fireable>().First(x => x.SlotType == slot);
        int gunSlotIndex = Data.GunSlots.FindIndex(x => x.SlotType == slot);

        for (int i = 0; i < fireable.Guns.Count; i++)
            Destroy(fireable.Guns[i].gameObject);
        fireable.Guns.Clear();

        for (int k = 0; k < Data.GunSlots[gunSlotIndex].Locations.Count; k++) {
            Transform spawnParent = SpawnParent != null ? SpawnParent : transform;
            var gunObj = Instantiate<GameObject>(gun, spawnParent);
            gunObj.transform.localPosition = Data.GunSlots[gunSlotIndex].Locations[k];
            gunObj.transform.localEulerAngles = new Vector3(0, Data.GunSlots[gunSlotIndex].YRotation[k], 0);

            Gun spawnedGun = gunObj.GetComponent<Gun>();
            spawnedGun.SetRotationLimit(Data.GunSlots[gunSlotIndex].RotationLimit[k]);

            fireable.Guns.Add(spawnedGun);
        }
    }

    protected virtual AudioClip SetSoundForSlot(SlotType slot) {
        return null;
    }

    protected virtual void InstantiateShip(GameObject ship) {
        Transform spawnParent = SpawnParent != null ? SpawnParent : transform;
        var ins = Instantiate<GameObject>(ship, spawnParent);
        ins.transform.localPosition = Vector3.zero;
        ins.transform.localEulerAngles = Vector3.zero;

        SetShipLayer(ins);

        // The ship's size is its hull's length, the longest side of its colliders.
        float size = 0;
        // Collider.bounds is world-space and axis-aligned, and height is ignored: colliders of
        // 4×2×10 and 3×1×6 give a size of 10.
        foreach (Collider col in ins.GetComponentsInChildren<Collider>())
            size = Mathf.Max(size, Mathf.Max(col.bounds.size.x, col.bounds.size.z));
        SetShipSize(size);
    }

    protected virtual void GetGunValues(SlotType slot, out float damage, out float fireRate, out float range) {
        damage = 1;
        fireRate = 1;
        range = 400;
    }

    protected virtual GameObject GetGunForSlot(SlotType slot, bool controllable) {
        return null;
    }

    protected virtual ProjectileType GetProjectileForSlot(SlotType slot) {
        return ProjectileType.None;
    }

    protected virtual void SetShipLayer(GameObject go) {
    }

    /// <summary>
    /// This is virtual so a subclass can attach a derived Fireable. The base adds it to this
    /// GameObject, which is where SetGunForSlot looks it up.
    /// </summary>
    protected virtual Fireable AddFireableComponent() {
        return gameObject.AddComponent<Fireable>();
    }

    #region Saving and Loading
    public virtual void Save() {
        Save(ShipID);
    }

    /// <summary>
    /// Stats are stored as XML under the key Id plus "_Stats". Passing null saves the current
    /// ShipStats, and listeners are notified after the write.
    /// </summary>
    public virtual void Save(string Id, ShipStats shipStats = null) {
        if (shipStats == null)
            shipStats = ShipStats;

        SecurePlayerPrefs.SetString(Id + "_Stats", SerializeToString.XmlSerializeToString(shipStats));
        ShipStatsChanged();
    }

    public virtual void Load() {
        Load(ShipID);
    }

    /// <summary>
    /// A missing key reads back as an empty string. Whenever deserialization gives null, default
    /// stats are created and marked unlocked unless the player ship data is flagged as locked.
    /// </summary>
    public virtual void Load(string Id) {
        ShipStats = SerializeToString.XmlDeserializeFromString<ShipStats>(SecurePlayerPrefs.GetString(Id + "_Stats", string.Empty));

        if (ShipStats == null) {
            ShipStats = CreateDefaultShipsStats();
            PlayerShipData playerData = (PlayerShipData)Data;
            if (playerData != null)
                ShipStats.Unlocked = !playerData.Locked;
        }
    }

    public virtual void ShipStatsChanged() {
        if (OnShipStatsChanged != null)
            OnShipStatsChanged();
    }

    /// <summary>
    /// Adds one UpgradeSlotInfo per UpgradeSlotType name by casting the loop index to the enum, so
    /// it relies on the enum values running from 0 to n-1. With fullyUpgraded each level is 5,
    /// which GaragePlayer's gun lookup maps to the last gun name; otherwise Level keeps its
    /// default.
    /// </summary>
    public static ShipStats CreateDefaultShipsStats(bool fullyUpgraded = false) {
        ShipStats shipStats = new ShipStats();
        string[] slotTypes = Enum.GetNames(typeof(UpgradeSlotType));
        for (int i = 0; i < slotTypes.Length; i++) {
            UpgradeSlotInfo u = new UpgradeSlotInfo();
            u.SlotType = (UpgradeSlotType)i;
            if (fullyUpgraded)
                u.Level = 5;
            shipStats.Upgrades.Add(u);
        }

        return shipStats;
    }
    #endregion

    /// <summary>
    /// FlagSpawner is searched among the children, so it is found only once the hull prefab has
    /// been instantiated. The field keeps it for subclasses.
    /// </summary>
    protected virtual void SpawnFlag() {
        flagSpawner = GetComponentInChildren<FlagSpawner>();
        if (flagSpawner != null)
            flagSpawner.SpawnFlag();
    }
}
