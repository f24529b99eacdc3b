// The mission's assets as the project holds them: the projectiles (shells, homing missile, flamethrower) and their effects, the pickups, and what the ships need to fight.
using UnityEngine;
using WelbeVel.Pool.Impl;

public static partial class Scenes
{
    public static readonly PickupType[] Pickups = { PickupType.Cash, PickupType.Gold, PickupType.Repair, PickupType.Torpedo, PickupType.DamageIncrease };

    // Fills the Database with the projectiles and pickups, and fits each ship's model for battle; the projectile pool starts here and is kept across loads.
    public static void AddMissionData(Database database)
    {
        new GameObject("ParticlePool") { tag = "ParticlePool" }.AddComponent<ProjectilePool>();

        var hit = Prefab(database, "HitFX");
        Particles(hit, true);
        hit.AddComponent<PoolableEffect>();
        Particles(Prefab(database, "Explosion"), true);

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
            var pickup = Prefab(database, type + "Pickup");
            pickup.layer = LayerMask.NameToLayer("PlayerTriggers");
            var trigger = pickup.AddComponent<SphereCollider>();
            trigger.isTrigger = true;
            trigger.radius = 3;
            Child("Crate", pickup.transform);
            var item = pickup.AddComponent<Pickup>();
            item.Type = type;
            item.Value = type == PickupType.DamageIncrease ? 0.5f : 1;
            database.Pickups.Add(new Database.Pickup { Type = type, Prefab = pickup });
        }

        foreach (var tank in database.Tanks) FitForBattle(tank);
    }

    // A ship's model gets its hull collider (tagged Player, on the player's layer; an enemy's copy moves to its own layer,
    // keeping the tag) and its sinking; the Crocodile carries its flamethrower.
    static void FitForBattle(Database.Tank tank)
    {
        var model = tank.Prefab;
        var hull = Child("HullCollider", model.transform);
        hull.tag = "Player";
        hull.layer = LayerMask.NameToLayer("Player");
        var box = hull.AddComponent<BoxCollider>();
        box.center = new Vector3(0, 3, 0);
        box.size = new Vector3(8, 8, 30);
        model.AddComponent<ShipDeath>().SinkSpeed = 5;
        if (tank.ID != "UK_Crocodile") return;
        var nozzle = Child("Flamethrower", model.transform);
        nozzle.transform.localPosition = new Vector3(0, 2, 14);
        var gun = nozzle.AddComponent<Gun>();
        gun.FirePositions = new[] { Child("FirePosition", nozzle.transform).transform };
        nozzle.AddComponent<FlamethrowerFire>().FlameDuration = 5;
    }

    // A projectile: a small sphere with a rigidbody that gravity leaves alone, taken from the pool.
    static GameObject Shell(Database database, string name, string layer)
    {
        var shell = Prefab(database, name);
        shell.layer = LayerMask.NameToLayer(layer);
        shell.AddComponent<SphereCollider>().radius = 0.3f;
        shell.AddComponent<Rigidbody>().useGravity = false;
        shell.AddComponent<PoolableItem>();
        return shell;
    }

    // The flamethrower's flames: a sound, and particles that play when used and burn what they touch; their impact effects come from the pool.
    static GameObject Flames(Database database)
    {
        var flames = Prefab(database, "Flamethrower");
        flames.AddComponent<AudioSource>();
        var particles = Particles(Child("Flames", flames.transform), false, true);
        var emission = particles.emission;
        emission.rateOverDistance = 10;
        var collision = particles.gameObject.AddComponent<FlamethrowerCollision>();
        collision.ImpactEffectPrefab = Prefab(database, "FlameImpact");
        collision.ImpactEffectPrefab.AddComponent<AudioSource>();
        collision.ImpactEffectPrefab.AddComponent<PoolableItem>();
        Particles(Child("Sparks", collision.ImpactEffectPrefab.transform), false);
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
}

