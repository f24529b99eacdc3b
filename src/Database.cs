/*
 * Central lookup registry for missions, special missions, commanders, tanks, enemies, guns,
 * projectiles, pickups and flags. Each list is created empty in the constructor and searched by
 * ID, type, name or index. Most getters then run a matching Init method before returning the
 * entry. The Init method loads the entry's prefab, effect, sprite or texture from its stored path
 * the first time it is asked for. Later calls reuse the cached reference instead of loading again.
 * Data flows one way: callers ask the singleton for an entry and receive the shared instance held
 * in the list, with its assets filled in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using WelbeVel;
using WelbeVel.Utility;

public partial class Database : Singleton<Database>
{
    public List<Projectile> Projectiles;
    public List<Tank> Tanks;
    public List<Enemy> Enemies;
    public List<Gun> Guns;
    public List<Pickup> Pickups;
    public List<Flag> Flags;
    public List<CommanderDataObject> Commanders;
    public List<MissionDataObject> Missions;
    public List<SpecialMissionDataObject> SpecialMissions;

    public Database()
    {
        // All lists start empty so that Find and indexing work on a fresh instance before any
        // entries are added.
        Projectiles = new List<Projectile>();
        Tanks = new List<Tank>();
        Enemies = new List<Enemy>();
        Guns = new List<Gun>();
        Pickups = new List<Pickup>();

        Flags = new List<Flag>();

        Commanders = new List<CommanderDataObject>();
        Missions = new List<MissionDataObject>();
        SpecialMissions = new List<SpecialMissionDataObject>();
    }

    /// <summary>
    /// Levels are 1-based: level 3 reads index 2, and level 0 or a negative level is clamped to
    /// index 0, the first mission.
    /// </summary>
    public MissionDataObject GetMission(int level)
    {
        return Missions[Mathf.Max(level - 1, 0)];
    }

    /// <summary>
    /// Same 1-based, clamped-at-zero indexing as GetMission, applied to the special missions list.
    /// </summary>
    public SpecialMissionDataObject GetSpecialMission(int level)
    {
        return SpecialMissions[Mathf.Max(level - 1, 0)];
    }

    /// <summary>
    /// Matches on the data object's name, so the argument must equal the asset name exactly,
    /// including case.
    /// </summary>
    public CommanderDataObject GetCommander(string Name)
    {
        var item = Commanders.Find(x => x.name == Name);
        if (item == null) Debug.LogError("Unable to find Commander!");
        return item;
    }

    /// <summary>
    /// Only the first gun with this ID is returned, and its prefab is loaded lazily before it is
    /// handed out.
    /// </summary>
    public Gun GetGun(string ID)
    {
        var item = Guns.Find(x => x.ID == ID);
        if (item == null) Debug.LogError("Unable to find Gun!");
        InitGun(item);
        return item;
    }

    public Tank GetTank(string ID)
    {
        var item = Tanks.Find(x => x.ID == ID);
        if (item == null) Debug.LogError("Unable to find Ship: " + ID);
        InitTank(item);
        return item;
    }

    /// <summary>
    /// Index lookup goes straight into the list, so the index must be within 0 to Tanks.Count - 1.
    /// </summary>
    public Tank GetTank(int index)
    {
        var item = Tanks[index];
        if (item == null) Debug.LogError("Unable to find Ship!");
        InitTank(item);
        return item;
    }


    /// <summary>
    /// Reads the tank prefab's ShipObject component and casts its ShipData to PlayerShipData, so
    /// the prefab at this index must carry player ship data.
    /// </summary>
    public PlayerShipData GetTankData(int index)
    {
        var item = (PlayerShipData) GetTank(index).Prefab.GetComponent<ShipObject>().ShipData;
        return item;
    }


    public Enemy GetEnemy(TankType type)
    {
        var item = Enemies.Find(x => x.Type == type);
        if (item == null) Debug.LogError("Unable to find Enemy!");
        InitEnemy(item);
        return item;
    }

    public GameObject GetEnemyTank(TankType type)
    {
        return GetEnemy(type).Prefab;
    }

    public Projectile GetProjectile(ProjectileType type)
    {
        var item = Projectiles.Find(x => x.Type == type);
        if (item == null) Debug.LogError("Unable to find Projectile!");
        InitProjectile(item);
        return item;
    }

    public Pickup GetPickup(PickupType type)
    {
        var item = Pickups.Find(x => x.Type == type);
        if (item == null) Debug.LogError("Unable to find Pickup!");
        InitPickup(item);
        return item;
    }

    public Flag GetFlag(string ID)
    {
        var item = Flags.Find(x => x.ID == ID);
        if (item == null) Debug.LogError("Unable to find Flag!");
        InitFlag(item);
        return item;
    }


    /// <summary>
    /// Each Init method loads only when the reference is still null and a path is set, so an asset
    /// assigned by hand is never overwritten and an empty path leaves the field untouched.
    /// </summary>
    private void InitGun(Gun obj)
    {
        if (obj.Prefab == null && !string.IsNullOrEmpty(obj.Path))
            obj.Prefab = obj.Path.GetAsset<GameObject>();
    }

    private void InitShip(Ship obj)
    {
        if (obj.Prefab == null && !string.IsNullOrEmpty(obj.Path))
            obj.Prefab = obj.Path.GetAsset<GameObject>();

        if (obj.PlaceHolder == null && !string.IsNullOrEmpty(obj.PlaceholderPath))
            obj.PlaceHolder = obj.PlaceholderPath.GetAsset<GameObject>();
    }

    private void InitTank(Tank obj)
    {
        if (obj.Prefab == null && !string.IsNullOrEmpty(obj.Path))
            obj.Prefab = obj.Path.GetAsset<GameObject>();
    }

    private void InitEnemy(Enemy obj)
    {
        if (obj.Prefab == null && !string.IsNullOrEmpty(obj.Path))
            obj.Prefab = obj.Path.GetAsset<GameObject>();
    }

    /// <summary>
    /// A projectile has two independent assets: the shell object that flies, and the hit effect
    /// spawned on impact.
    /// </summary>
    private void InitProjectile(Projectile obj)
    {
        if (obj.Shell == null && !string.IsNullOrEmpty(obj.Path)) obj.Shell = obj.Path.GetAsset<GameObject>();
        if (obj.HitEffect == null && !string.IsNullOrEmpty(obj.HitEffectPath))
            obj.HitEffect = obj.HitEffectPath.GetAsset<GameObject>();
    }

    private void InitPickup(Pickup obj)
    {
        if (obj.Prefab == null && !string.IsNullOrEmpty(obj.Path)) obj.Prefab = obj.Path.GetAsset<GameObject>();
    }

    private void InitFlag(Flag obj)
    {
        // The flag icon is loaded as a Sprite from Path and the texture from Path2, each only when
        // still missing.
        if (obj.Icon == null && !string.IsNullOrEmpty(obj.Path)) obj.Icon = obj.Path.GetAsset<Sprite>(obj.Path);
        if (obj.Texture == null && !string.IsNullOrEmpty(obj.Path2)) obj.Texture = obj.Path2.GetAsset<Texture>();
    }

    [Serializable]
    public partial class Projectile
    {
        public ProjectileType Type;
        public string Path;
        public string HitEffectPath;
        public GameObject Shell;
        public GameObject HitEffect;

        public Projectile()
        {
            // Paths default to empty strings rather than null, so the IsNullOrEmpty checks in the
            // Init methods skip loading for unset entries.
            Path = string.Empty;
            HitEffectPath = string.Empty;
        }
    }

    [Serializable]
    public partial class Flag
    {
        public string ID;
        public FlagCategory FlagCat;
        public string Path;
        public string Path2;
        public Sprite Icon;
        public Texture Texture;

        public Flag()
        {
            Path = string.Empty;
            Path2 = string.Empty;
        }
    }

    [Serializable]
    public partial class Tank
    {
        public string ID;
        public TankType TankType;
        public bool ShopItem;
        public string Path;
        public GameObject Prefab;

        public Tank()
        {
            Path = string.Empty;
        }
    }

    [Serializable]
    public partial class Gun
    {
        public string ID;
        public string Path;
        public GameObject Prefab;

        public Gun()
        {
            Path = string.Empty;
        }
    }

    [Serializable]
    public partial class Ship
    {
        public string ID;
        public string Path;
        public string PlaceholderPath;
        public GameObject Prefab;
        public GameObject PlaceHolder;

        public Ship()
        {
            Path = string.Empty;
            PlaceholderPath = string.Empty;
        }
    }

    [Serializable]
    public partial class Enemy
    {
        public TankType Type;
        public string Path;
        public GameObject Prefab;

        public Enemy()
        {
            Path = string.Empty;
        }
    }

    [Serializable]
    public partial class Pickup
    {
        public PickupType Type;
        public string Path;
        public GameObject Prefab;

        public Pickup()
        {
            Path = string.Empty;
        }
    }
}
