// The enemies, allies, ground guns and the aircraft as their prefabs are built, the behaviour trees SetAI hands out
// (Behavior Designer ExternalBehavior assets made of the project's tasks), and their data in the Database.
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.Basic.UnityVector3;
using BehaviorDesigner.Runtime.Tasks.Movement;
using EVP;
using UnityEngine;
using UnityEngine.AI;

public static partial class Scenes
{
    public const string ConvoyTruck = "ConvoyTruck";
    public const float EnemyRange = 150;
    // One tree per AIType, in the enum's order (SetAI.AI), and the aircraft's.
    public static ExternalBehavior[] Trees;
    public static ExternalBehavior AircraftTree;

    // Fills the Database with the enemy versions of the ships (EnemyData), the convoy truck, the enemy bomb and the
    // enemy prefabs Database.Enemies lists (one per TankType, spawned and started by the endless waves).
    public static void AddEnemyData(Database database)
    {
        Trees = BuildTrees();
        EnemyData(database, PanzerIV, 100, 0.5f, 20, 2);
        EnemyData(database, Crocodile, 200, 0.3f, 25, 2);
        var truck = ScriptableObject.CreateInstance<EnemyShipData>();
        truck.name = truck.UIFriendlyName = "Convoy Truck";
        truck.Health = 200;
        truck.Speed = 0.3f;
        var model = Prefab(database, ConvoyTruck);
        model.AddComponent<ShipObject>().ShipData = model.GetComponent<ShipObject>().EnemyData = truck;
        var box = Child("HullCollider", model.transform).AddComponent<BoxCollider>();
        box.center = new Vector3(0, 2, 0);
        box.size = new Vector3(4, 4, 10);
        database.Tanks.Add(new Database.Tank { ID = ConvoyTruck, Prefab = model });

        var bomb = Shell(database, "Bomb", "EnemyFire").AddComponent<Projectile>();
        bomb.HitFX = bomb.DestroyFX = MissionAsset("HitFX");
        bomb.DamageRadius = 8;
        AircraftTree = BuildAircraftTree();
        foreach (TankType type in System.Enum.GetValues(typeof(TankType)))
            database.Enemies.Add(new Database.Enemy { Type = type, Prefab = EnemyPrefab<EndlessAI>(database.transform.Find("Prefabs"), "Enemy" + type, type, AIType.Endless).gameObject });
    }

    // A ship's enemy version: its health, speed factor, damage, seconds between shots and gun range.
    static void EnemyData(Database database, string id, float health, float speed, float damage, float fireRate)
    {
        var data = ScriptableObject.CreateInstance<EnemyShipData>();
        data.name = id + "_Enemy";
        data.Health = health;
        data.Speed = speed;
        data.Damage = damage;
        data.FireRate = fireRate;
        data.Range = EnemyRange;
        database.Tanks.Find(x => x.ID == id).Prefab.GetComponent<ShipObject>().EnemyData = data;
    }

    // An enemy (or ally convoy) prefab: the vehicle, its health, the front and back triggers it backs off with, the "AI"
    // child with the agent, tree and listener, and SetAI handing out the tree of its AIType.
    public static T EnemyPrefab<T>(Transform parent, string name, TankType type, AIType ai) where T : EnemyTankAI
    {
        string layer = typeof(T) == typeof(AllyConvoy) ? "Ally" : "Enemy";
        var go = Child(name, parent);
        go.tag = layer;
        go.layer = LayerMask.NameToLayer(layer);
        go.AddComponent<Rigidbody>().useGravity = false;
        go.AddComponent<VehicleController>();
        go.AddComponent<SetVehicleStats>();
        Wreck(layer == "Ally" ? (DestroyFxHealth)go.AddComponent<AllyHealth>() : go.AddComponent<EnemyHealth>());
        var ship = go.AddComponent<T>();
        ship.TankType = type;
        ship.FrontCollision = Bumper("FrontCollision", go.transform, 17);
        ship.BackCollision = Bumper("BackCollision", go.transform, -17);
        ship.Layer = LayerMask.GetMask("Water", "PlayerTriggers");
        ship.FireLayer = LayerMask.GetMask("Default", "Water", "Player", "Ally");
        var brain = Child("AI", go.transform);
        ship.Navigator = brain.AddComponent<NavMeshAgent>();
        brain.AddComponent<BehaviorTree>();
        brain.AddComponent<BehaviorEventListener>();
        brain.AddComponent<BehaviorHelper>().RootGameObject = go;
        var setAi = go.AddComponent<SetAI>();
        setAi.assignAiType = true;
        setAi.aiType = ai;
        setAi.AI = Trees;
        setAi.SetSpeed = true;
        setAi.Speed = 10;
        return ship;
    }

    // A ground gun: its health and the gun emplacement GroundEnemy spawns by its GroundType.
    public static GroundEnemy GroundGun(Transform parent, string name, TankType type)
    {
        var go = Child(name, parent);
        go.tag = "Enemy";
        go.layer = LayerMask.NameToLayer("Enemy");
        Wreck(go.AddComponent<EnemyHealth>());
        var gun = go.AddComponent<GroundEnemy>();
        gun.GroundType = type;
        gun.FireLayer = LayerMask.GetMask("Default", "Water", "Player", "Ally");
        return gun;
    }

    // An enemy bomber: it flies at its tree's Target and drops a bomb when over it, then climbs away and reloads.
    public static AirCraftController Aircraft(Transform parent, string name)
    {
        var go = Child(name, parent);
        go.layer = LayerMask.NameToLayer("Enemy");
        var craft = go.AddComponent<AirCraftController>();
        craft.Throttle = craft.MinThrottle = 0.3f;
        craft.MaxThrottle = 0.5f;
        craft.Acceleration = 0.5f;
        craft.MaxVelocity = 1;
        craft.BankingSpeed = 60;
        craft.BankingLimit = 30;
        var bombs = go.AddComponent<BombDrop>();
        bombs.Bomb = MissionAsset("Bomb");
        bombs.RechargeTime = 3;
        Set(go.AddComponent<BehaviorTree>(), "externalBehavior", AircraftTree);
        return craft;
    }

    static void Wreck(DestroyFxHealth health)
    {
        health.ExplosionParticlePrefab = MissionAsset("Explosion");
        health.ExplosionLayerMask = LayerMask.GetMask("Water");
        health.DestroyMaterial = new Material((Shader)null) { name = "Dissolve" };
    }

    static BoxCollisionEvents Bumper(string name, Transform parent, float z)
    {
        var bumper = Child(name, parent);
        bumper.layer = parent.gameObject.layer;
        bumper.transform.localPosition = new Vector3(0, 2, z);
        var box = bumper.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(6, 2, 2);
        return bumper.AddComponent<BoxCollisionEvents>();
    }

    // The trees, one per AIType. Every tree has SetAI's "Speed" and "TargetTag"; each type adds the variables SetAI sets for it.
    static ExternalBehavior[] BuildTrees()
    {
        var guard = Parent(new Selector(),
            Abort(Parent(new Sequence(), new GotAttacked { returnedObject = Var<SharedGameObject>("Attacker"), ResetReturnedObject = false },
                new CircleAttack { target = Var<SharedGameObject>("Attacker"), CircleRadius = 40, KeepCircling = true, speed = Var<SharedFloat>("Speed") }), AbortType.LowerPriority),
            new FollowWithinBounds { Targetplayer = Var<SharedGameObject>("Enemy"), MoveRadius = 1000, stopDistance = 50, speed = Var<SharedFloat>("Speed") });
        var standard = Parent(new Parallel(), Attack(), guard);
        var endless = Parent(new DifficultySelector { gameDifficulty = new SharedInt { Name = "DifficultyLevel", IsShared = true, IsGlobal = true } }, standard, standard, standard, standard);
        return new[]
        {
            Tree(AIType.Standard, standard),
            Tree(AIType.Invader, Parent(new Parallel(), Attack(), new MoveToFightPosition { GetPositionFromGlobalVariables = Var<SharedBool>("GetPosFromGlobalVar"), GlobalVariableName = "FightPositions", FightPosition = Var<SharedTransform>("AttackTarget"), speed = Var<SharedFloat>("Speed") }),
                new SharedBool { Name = "GetPosFromGlobalVar" }, new SharedTransform { Name = "AttackTarget" }),
            Tree(AIType.Patrol, Parent(new Parallel(), Attack(), new ConvoyDestination { IsAlone = true, useRouteToTarget = true, RouteToTarget = Var<SharedGameObjectList>("Patrol"), target = Var<SharedGameObject>("Self"), stopDistance = 5, speed = Var<SharedFloat>("Speed") }),
                new SharedGameObjectList { Name = "Patrol", Value = new List<GameObject>() }),
            Tree(AIType.Defender, Parent(new Parallel(), Attack(), Parent(new Selector(),
                Abort(Parent(new Sequence(), new GotAttacked { returnedObject = Var<SharedGameObject>("Attacker"), ResetReturnedObject = false }, new Flee { target = Var<SharedGameObject>("Attacker"), fleedDistance = 80, speed = Var<SharedFloat>("Speed") }), AbortType.LowerPriority),
                new GuardPosition { stopDistance = 2, speed = Var<SharedFloat>("Speed") }))),
            Tree(AIType.Convoy, new ConvoyDestination { target = Var<SharedGameObject>("WayPoint"), IsAlone = Var<SharedBool>("IsAlone"), useRouteToTarget = Var<SharedBool>("UseRouteToTarget"), RouteToTarget = Var<SharedGameObjectList>("RouteToTarget"), DefendPositions = Var<SharedGameObjectList>("DefencivePositions"), stopDistance = 5, speed = Var<SharedFloat>("Speed") },
                new SharedGameObject { Name = "WayPoint" }, new SharedBool { Name = "IsAlone", Value = true }, new SharedBool { Name = "UseRouteToTarget" }, new SharedGameObjectList { Name = "RouteToTarget", Value = new List<GameObject>() }, new SharedGameObjectList { Name = "DefencivePositions", Value = new List<GameObject>() }),
            Tree(AIType.ConvoyDefence, Parent(new Parallel(), new ShipAttack { target = Var<SharedGameObject>("Player") },
                new ConvoyDefence { target = Var<SharedGameObject>("Convoy"), ConvoyToBeDefended = Var<SharedGameObject>("Convoy"), Agents = new SharedGameObjectList { Name = "Agents", IsShared = true, IsGlobal = true }, stopDistance = 3, speed = Var<SharedFloat>("Speed") }),
                new SharedGameObject { Name = "WayPoint" }, new SharedGameObject { Name = "Convoy" }, new SharedGameObject { Name = "Player" }),
            Tree(AIType.Ambush, Parent(new Repeater { repeatForever = true }, Parent(new Sequence(), new DidObjectMove { TargetObject = Var<SharedGameObject>("Self") }, Attack()))),
            Tree(AIType.Endless, endless),
        };
    }

    // The bomber's tree: throttle towards the target while turning to it until it is within range (a lower-priority
    // abort), then straighten, drop the load unless still firing, and climb.
    static ExternalBehavior BuildAircraftTree()
    {
        var target = Var<SharedTransform>("Target");
        var approach = Parent(new Selector(), Abort(Parent(new Sequence(), new WithinRange { Target = target, Distance = 40, DiscardY = true }), AbortType.LowerPriority), new TurnToTarget { Target = target });
        var run = Parent(new Sequence(), approach, new ReleaseTurn(), Parent(new Selector(), new IsFiring(), new AirCraftFire { Target = target }), new TurnUp());
        var tree = ScriptableObject.CreateInstance<ExternalBehavior>();
        tree.name = "Aircraft";
        tree.BehaviorSource.RootTask = Parent(new Parallel(), new Throttle { Target = target, DistanceToDeAccelerate = 50 }, run);
        tree.BehaviorSource.Variables.Add(new SharedTransform { Name = "Target", IsShared = true });
        return tree;
    }

    // A ship's attack: the nearest player or ally within gun range is fired at through the listener.
    static ShipAttack Attack()
    {
        return new ShipAttack { useTags = true, targetTag = Var<SharedString>("TargetTag"), magnitude = EnemyRange, objectLayerMask = LayerMask.GetMask("Player", "Ally"), returnedObject = Var<SharedGameObject>("Enemy") };
    }

    static ExternalBehavior Tree(AIType type, Task root, params SharedVariable[] variables)
    {
        var tree = ScriptableObject.CreateInstance<ExternalBehavior>();
        tree.name = type.ToString();
        tree.BehaviorSource.RootTask = root;
        tree.BehaviorSource.Variables.Add(new SharedFloat { Name = "Speed", IsShared = true, Value = 10 });
        tree.BehaviorSource.Variables.Add(new SharedString { Name = "TargetTag", IsShared = true, Value = "" });
        foreach (var v in variables) { v.IsShared = true; tree.BehaviorSource.Variables.Add(v); }
        return tree;
    }

    static T Var<T>(string name) where T : SharedVariable, new() { return new T { Name = name, IsShared = true }; }

    static T Parent<T>(T parent, params Task[] children) where T : ParentTask
    {
        parent.Children.AddRange(children);
        return parent;
    }

    static T Abort<T>(T composite, AbortType type) where T : Composite
    {
        Set(composite, "abortType", type);
        return composite;
    }
}
