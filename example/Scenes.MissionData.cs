// The mission's assets as the project holds them: the projectiles (shells, homing missile, flamethrower) and their effects, the pickups, and what the ships need to fight.
using UnityEngine;
using WelbeVel.Pool.Impl;

public static partial class Scenes
{
    public static readonly PickupType[] Pickups = { PickupType.Cash, PickupType.Gold, PickupType.Repair, PickupType.Torpedo, PickupType.DamageIncrease };

    // Fills the Database with the projectiles and pickups, and fits each ship's model for battle.
    public static void AddMissionData(Database database)
    {
        var hit = MissionPrefab(database, "HitFX");
        Particles(hit, true);
        hit.AddComponent<PoolableEffect>();
        Particles(MissionPrefab(database, "Explosion"), true);

        var shell = Shell(database, "FlakShell", "PlayerFire").AddComponent<Projectile>();
        shell.HitFX = shell.DestroyFX = hit;
        shell.DamageRadius = 5;
        var missile = Shell(database, "HomingMissile", "SpecialPower").AddComponent<HomingAirstrike>();
        missile.HitFX = missile.DestroyFX = hit;
        missile.Speed = 60;
        missile.RotationSpeed = 5;
        database.Projectiles.Add(new Database.Projectile { Type = ProjectileType.FlakCannon, Shell = shell.gameObject });
        database.Projectiles.Add(new Database.Projectile { Type = ProjectileType.HomingMissile, Shell = missile.gameObject });
        database.Projectiles.Add(new Database.Projectile { Type = ProjectileType.Flamethrower, Shell = Flames(database) });

        foreach (var type in Pickups)
        {
            var pickup = MissionPrefab(database, type + "Pickup");
            pickup.layer = LayerMask.NameToLayer("PlayerTriggers");
            var trigger = pickup.AddComponent<SphereCollider>();
            trigger.isTrigger = true;
            trigger.radius = 3;
            MissionChild("Crate", pickup.transform);
            var item = pickup.AddComponent<Pickup>();
            item.Type = type;
            item.Value = type == PickupType.DamageIncrease ? 0.5f : 1;
            database.Pickups.Add(new Database.Pickup { Type = type, Prefab = pickup });
        }

        foreach (var tank in database.Tanks) FitForBattle(tank);
    }

    // A ship's model gets its hull collider (on the player's layer, an enemy's copy moves to its own) and its sinking;
    // the Crocodile carries its flamethrower.
    static void FitForBattle(Database.Tank tank)
    {
        var model = tank.Prefab;
        var hull = MissionChild("HullCollider", model.transform);
        hull.layer = LayerMask.NameToLayer("Player");
        var box = hull.AddComponent<BoxCollider>();
        box.center = new Vector3(0, 3, 0);
        box.size = new Vector3(8, 8, 30);
        model.AddComponent<ShipDeath>().SinkSpeed = 5;
        if (tank.ID != "UK_Crocodile") return;
        var nozzle = MissionChild("Flamethrower", model.transform);
        nozzle.transform.localPosition = new Vector3(0, 2, 14);
        var gun = nozzle.AddComponent<Gun>();
        gun.FirePositions = new[] { MissionChild("FirePosition", nozzle.transform).transform };
        nozzle.AddComponent<FlamethrowerFire>().FlameDuration = 5;
    }

    // A projectile: a small sphere with a rigidbody that gravity leaves alone, taken from the pool.
    static GameObject Shell(Database database, string name, string layer)
    {
        var shell = MissionPrefab(database, name);
        shell.layer = LayerMask.NameToLayer(layer);
        shell.AddComponent<SphereCollider>().radius = 0.3f;
        shell.AddComponent<Rigidbody>().useGravity = false;
        shell.AddComponent<PoolableItem>();
        return shell;
    }

    // The flamethrower's flames: a sound, and particles that play when used and burn what they touch; their impact effects come from the pool.
    static GameObject Flames(Database database)
    {
        var flames = MissionPrefab(database, "Flamethrower");
        flames.AddComponent<AudioSource>();
        var particles = Particles(MissionChild("Flames", flames.transform), false, true);
        var emission = particles.emission;
        emission.rateOverDistance = 10;
        var collision = particles.gameObject.AddComponent<FlamethrowerCollision>();
        collision.ImpactEffectPrefab = MissionPrefab(database, "FlameImpact");
        collision.ImpactEffectPrefab.AddComponent<AudioSource>();
        collision.ImpactEffectPrefab.AddComponent<PoolableItem>();
        Particles(MissionChild("Sparks", collision.ImpactEffectPrefab.transform), false);
        collision.ImpactAudioClips = new[] { EngineHost.CreateAudioClip("flame_hit", 0.5f) };
        return flames;
    }

    // A particle effect that plays on awake or when told, once or until stopped.
    static ParticleSystem Particles(GameObject go, bool playOnAwake, bool loop = false)
    {
        var particles = go.AddComponent<ParticleSystem>();
        var main = particles.main;
        main.loop = loop;
        main.duration = 1;
        main.playOnAwake = playOnAwake;
        return particles;
    }

    // A mission asset the scenes place: a prefab kept under the Database's inactive "Prefabs" holder.
    static GameObject MissionAsset(string name)
    {
        return Database.Instance.transform.Find("Prefabs/" + name).gameObject;
    }

    static GameObject MissionPrefab(Database database, string name)
    {
        var holder = database.transform.Find("Prefabs");
        if (holder == null)
        {
            holder = MissionChild("Prefabs", database.transform).transform;
            holder.gameObject.SetActive(false);
        }
        return MissionChild(name, holder);
    }

    static GameObject MissionChild(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }
}

// TEMPORARY until issue 8's ships are merged: three ships with a main and a side gun slot, their guns and the flag.
public static partial class Scenes
{
    public static void AddMissionShips(Database database)
    {
        foreach (var id in new[] { "Gun_Main", "Gun_Side" })
        {
            var gun = MissionPrefab(database, id).AddComponent<Gun>();
            var barrel = MissionChild("Barrel", gun.transform);
            gun.Barrel = barrel.transform;
            gun.FirePositions = new[] { MissionChild("FirePosition", barrel.transform).transform };
            gun.RotateSpeedY = 60;
            gun.RotateSpeedX = 20;
            database.Guns.Add(new Database.Gun { ID = id, Prefab = gun.gameObject });
        }
        foreach (var (id, name) in new[] { ("German_PanzerIV", "Panzer IV"), ("German_Panther", "Panther"), ("UK_Crocodile", "Crocodile Flametank") })
        {
            var data = ScriptableObject.CreateInstance<PlayerShipData>();
            data.name = data.UIFriendlyName = name;
            data.PrimaryGunLvlMin = 0.3f; data.PrimaryGunLvlMax = 0.8f;
            data.AutomaticGunLvlMin = 0.2f; data.AutomaticGunLvlMax = 0.7f;
            data.ArmorLvlMin = 0.4f; data.ArmorLvlMax = 0.9f;
            data.SpeedLvlMin = 0.3f; data.SpeedLvlMax = 0.8f;
            var main = new ShipDataObject.GunSlot { SlotType = SlotType.MainGunsA1, Controllable = true, UpgradeGunNames = new[] { "Gun_Main" } };
            var side = new ShipDataObject.GunSlot { SlotType = SlotType.SideGunsB, Controllable = false, UpgradeGunNames = new[] { "Gun_Side" } };
            foreach (var (slot, at) in new[] { (main, new Vector3(0, 1, 2)), (main, new Vector3(0, 1, -2)), (side, new Vector3(1, 1, 0)), (side, new Vector3(-1, 1, 0)) })
            {
                slot.Locations.Add(at);
                slot.YRotation.Add(at.z < 0 ? 180 : 0);
                slot.RotationLimit.Add(new Vector2(-150, 150));
            }
            data.GunSlots.Add(main);
            data.GunSlots.Add(side);
            var model = MissionPrefab(database, id);
            model.AddComponent<ShipObject>().ShipData = data;
            var hull = MissionChild("Hull", model.transform);
            hull.AddComponent<ShipInfo>().MeshRenderer = hull.AddComponent<MeshRenderer>();
            database.Tanks.Add(new Database.Tank { ID = id, ShopItem = true, Prefab = model });
        }
        var flag = MissionPrefab(database, "Flag");
        flag.AddComponent<SkinnedMeshRenderer>().sharedMaterials = new[] { new Material((Shader)null) };
        flag.AddComponent<Flag>();
    }
}
