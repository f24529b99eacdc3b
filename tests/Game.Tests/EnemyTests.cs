// Jobs 31-33: enemies, allies, their behaviour trees and the bomber fight in mission 1, from the start.
using System;
using System.IO;
using System.Linq;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class EnemyTests : GameRun, IDisposable
{
    readonly StringWriter log = new StringWriter();
    GameObject player;

    // Starts the game, picks mission 1 on the given difficulty and runs until its scenes are in.
    void StartMission(int difficulty = 0)
    {
        Start();
        Console.SetOut(log);
        int done = 0;
        System.Action onDone = () => done++;
        LoadInScenes.OnDoneHandler += onDone;
        EventManager.SetCampain(0);
        EventManager.SetMission(1);
        EventManager.SetDifficulty(difficulty);
        LoadInScenes.Instance.StartScenes();
        Assert.True(EngineHost.RunUntil(() => done == 1, 600));
        LoadInScenes.OnDoneHandler -= onDone;
        EngineHost.Run(5);
        player = GameObject.FindWithTag("Player");
    }

    static void Seconds(float seconds) { EngineHost.Run((int)(seconds * 60)); }
    static GameObject Find(string prefix) { return UnityEngine.Object.FindObjectsOfType<Transform>().First(t => t.parent == null && t.name.StartsWith(prefix)).gameObject; }
    static Health HealthOf(string prefix) { return Find(prefix).GetComponent<Health>(); }

    void IDisposable.Dispose()
    {
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        base.Dispose();
        Assert.True(!log.ToString().Contains("Exception"), log.ToString());
    }

    // Moves the player to a place, as sailing there would, and returns its hull's health after the given seconds.
    float LossAt(Vector3 at, float seconds)
    {
        var hull = player.GetComponent<Health>();
        hull.ResetHealth();
        player.transform.position = at;
        Seconds(seconds);
        return hull.StartHealth - hull.CurrentHealth;
    }

    [Fact]
    public void EnemyTanksAndTheGroundGunRegisterDriveTheirPathsAndFireAtThePlayerInRangeTheConvoyDrives()
    {
        // On Hard enemies have half again their health and damage, and lead the player.
        StartMission(2);
        var invader = Find("EnemyTank");
        var patrol = Find("PatrolTank");
        var convoy = Find("AllyConvoy");
        Assert.Equal(150, HealthOf("EnemyTank").StartHealth);
        Assert.Equal(150, HealthOf("GroundGun").StartHealth);
        Assert.Equal(300, HealthOf("AllyConvoy").StartHealth);
        Assert.Equal(10, invader.GetComponent<EVP.VehicleController>().maxSpeedForward);
        Assert.Equal(2, invader.GetComponents<EnemyFireable>().Length);
        Assert.Equal(7, GameObject.Find("HUD/Radar/Map").GetComponentsInChildren<UnityEngine.UI.Image>().Length);

        // They make for the fight position and along the patrol route; the convoy for its waypoint.
        player.GetComponent<Health>().StartHealth = 100000; player.GetComponent<Health>().ResetHealth(); // outlives the drive: a death would now show the defeat screen, which pauses the game
        Seconds(10);
        Assert.InRange(invader.transform.position.z, 500, 850);
        Assert.InRange(patrol.transform.position.z, 690, 850);
        Assert.InRange(convoy.transform.position.z, -250, 400);

        // Out of range nothing fires; in front of a tank or the ground gun the player is hit.
        Assert.Equal(0, LossAt(new Vector3(0, 0, 0), 3));
        Assert.True(LossAt(invader.transform.position + invader.transform.forward * 100, 5) > 0);
        var gun = Find("GroundGun").transform;
        Assert.Equal(4, gun.GetComponentsInChildren<Gun>().Length);
        var loss = LossAt(gun.position + new Vector3(0, 0, 100), 2.5f);
        Assert.Equal(0, loss % (20 * 1.5f / 2 / 2), 3);
        Assert.True(loss > 0);
        // Its guns switched off it holds fire; switched on again, it fires again.
        var slots = gun.GetComponents<GroundFireable>();
        foreach (var slot in slots) slot.enabled = false;
        Seconds(1);
        Assert.Equal(0, LossAt(gun.position + new Vector3(0, 0, 100), 2.5f));
        foreach (var slot in slots) slot.enabled = true;
        Assert.True(LossAt(gun.position + new Vector3(0, 0, 100), 2.5f) > 0);

        // Sailing across a tank's guns, the player is led: the tank's next shell leaves ahead of it along its course.
        player.transform.SetPositionAndRotation(invader.transform.position + invader.transform.forward * 100, Quaternion.LookRotation(invader.transform.right));
        GameObject.Find("HUD/Joystick/Throttle").GetComponent<EventTrigger>().OnPointerDown(new PointerEventData(null));
        Seconds(2);
        var flying = UnityEngine.Object.FindObjectsOfType<Projectile>();
        Projectile shell = null;
        Assert.True(EngineHost.RunUntil(() => (shell = UnityEngine.Object.FindObjectsOfType<Projectile>().FirstOrDefault(p => !flying.Contains(p) && Vector3.Distance(p.transform.position, invader.transform.position) < 30)) != null, 600));
        var lead = Mathf.DeltaAngle(Quaternion.LookRotation(player.transform.position - shell.transform.position).eulerAngles.y, shell.transform.eulerAngles.y);
        Assert.InRange(lead, 4, 5.2f); // 8 m/s x 1.5 over the 150 m/s the lead takes: 4.6 degrees

        // The convoy's bar falls when it is hit.
        var bar = GameObject.Find("HUD/Convoy/ConvoyBar/Fill").GetComponent<UnityEngine.UI.Image>();
        HealthOf("AllyConvoy").Damage(150);
        Assert.Equal(0.75f, bar.fillAmount, 3);
    }

    [Fact]
    public void TheBomberFliesAtTheConvoyBanksDropsABombThatHitsClimbsAndReloads()
    {
        StartMission();
        var convoy = HealthOf("AllyConvoy");
        var plane = Find("Bomber").GetComponent<AirCraftController>();
        var bombs = plane.GetComponent<BombDrop>();
        // The bomber comes up 300 behind the convoy, off to its side, as flying there would bring it.
        plane.transform.position = convoy.transform.position + new Vector3(60, 40, -300);
        var start = plane.transform.forward;
        Assert.True(EngineHost.RunUntil(() => bombs.IsReloading, 1200));
        Assert.True(Vector3.Angle(start, plane.transform.forward) > 5);
        Assert.Equal(0.5f, plane.Throttle, 3);
        var height = plane.transform.position.y;
        Seconds(2);
        Assert.True(convoy.CurrentHealth < convoy.StartHealth, convoy.CurrentHealth.ToString());
        Assert.True(plane.transform.position.y > height + 10);

        // While reloading (3 s) a second drop is refused; after it the bomber may drop again.
        var hit = convoy.CurrentHealth;
        bombs.Use(convoy.transform);
        Seconds(0.5f);
        Assert.Equal(hit, convoy.CurrentHealth);
        Assert.True(bombs.IsReloading);
        Seconds(0.6f);
        Assert.False(bombs.IsReloading);
        bombs.Use(convoy.transform);
        Assert.True(bombs.IsReloading);
    }

    // A unit from its prefab, placed as the endless waves or a mission would place it.
    static T Spawn<T>(T prefab, Vector3 at, float heading = 180) where T : Component
    {
        return UnityEngine.Object.Instantiate(prefab.gameObject, at, Quaternion.Euler(0, heading, 0)).GetComponent<T>();
    }

    static Vector3 Destination(Component unit) { return unit.GetComponentInChildren<UnityEngine.AI.NavMeshAgent>().destination; }

    [Fact]
    public void TheTreesFollowAndCircleAnAttackerEscortTheConvoyAndLieInAmbush()
    {
        StartMission();
        var prefabs = new GameObject("Prefabs").transform;
        prefabs.gameObject.SetActive(false);
        int shots = 0;

        // An endless wave's enemy, started as the waves start it (Easy: the difficulty selector's first tree), fires at the
        // player once it sees it; hit by the player's side guns, it circles its attacker 40 away.
        var enemy = Spawn(Database.Instance.GetEnemyTank(TankType.German_PanzerIV).GetComponent<EndlessAI>(), new Vector3(0, 0, 140));
        enemy.SetEnemy(TankType.German_PanzerIV, 1, false);
        EngineHost.Step();
        enemy.GetComponentInChildren<BehaviorEventListener>().OnShipAttack += t => shots++;
        Seconds(1.5f);
        Assert.True(shots > 0);
        Assert.Equal(player.transform, enemy.GetComponent<Health>().lastAttacker);
        Assert.Equal(40, Vector3.Distance(Destination(enemy), player.transform.position), 0);

        // An escort registers as a nav agent and takes its post around the convoy.
        var convoy = Find("AllyConvoy");
        var escort = Scenes.EnemyPrefab<EnemyTankAI>(prefabs, "Escort", TankType.German_PanzerIV, AIType.ConvoyDefence);
        escort.GetComponent<SetAI>().ConvoyToDefend = convoy;
        escort = Spawn(escort, convoy.transform.position + new Vector3(30, 0, 0));
        Seconds(0.5f);
        var agents = (SharedGameObjectList)GlobalVariables.Instance.GetVariable("Agents");
        Assert.Equal(new[] { escort.gameObject }, agents.Value);
        var posts = (SharedGameObjectList)convoy.GetComponentInChildren<BehaviorTree>().GetVariable("DefencivePositions");
        Assert.Equal(3, posts.Value.Count);
        Assert.InRange(Vector3.Distance(posts.Value[0].transform.position, Destination(escort)), 0, 3);

        // An ambusher fires only once it has stood still for a second.
        var ambusher = Spawn(Scenes.EnemyPrefab<EnemyTankAI>(prefabs, "Ambusher", TankType.German_PanzerIV, AIType.Ambush), new Vector3(0, 0, -120));
        EngineHost.Step();
        int ambush = 0;
        ambusher.GetComponentInChildren<BehaviorEventListener>().OnShipAttack += t => ambush++;
        Seconds(0.5f);
        Assert.Equal(0, ambush);
        Seconds(1);
        Assert.True(ambush > 0);
    }

    [Fact]
    public void ABomberPastTheConvoyTurnsBackOntoItAndHits()
    {
        StartMission();
        var convoy = HealthOf("AllyConvoy");
        var plane = Find("Bomber").GetComponent<AirCraftController>();
        // The bomber comes up 600 ahead of the convoy, flying away from it: it has to turn about.
        plane.transform.position = convoy.transform.position + new Vector3(0, 40, 600);
        Assert.True(EngineHost.RunUntil(() => plane.GetComponent<BombDrop>().IsReloading, 1800));
        Seconds(2);
        Assert.True(convoy.CurrentHealth < convoy.StartHealth, convoy.CurrentHealth.ToString());
    }

    [Fact]
    public void ATankBacksOffUntilSomethingUnmaskedIsBehindIt()
    {
        StartMission();
        // Something ahead makes the tank back off; water behind it (a masked layer) does not stop that, a rock does.
        var tank = Find("EnemyTank").GetComponent<EnemyTankAI>();
        var vehicle = tank.GetComponent<EVP.VehicleController>();
        var rock = new GameObject("Rock").AddComponent<BoxCollider>();
        var sea = GameObject.Find("Sea").GetComponent<BoxCollider>();
        Seconds(1);
        tank.FrontCollision.OnCollision.Invoke(rock, true);
        EngineHost.Step();
        Assert.True(vehicle.throttleInput < 0);
        tank.BackCollision.OnCollision.Invoke(sea, true);
        EngineHost.Step();
        Assert.True(vehicle.throttleInput < 0);
        tank.BackCollision.OnCollision.Invoke(rock, true);
        EngineHost.Step();
        Assert.True(vehicle.throttleInput > 0);
    }

    [Fact]
    public void AConvoyWithFewerEscortsThanPostsSetsOffOnceTheyAreAtTheirPosts()
    {
        StartMission();
        var prefabs = new GameObject("Prefabs").transform;
        prefabs.gameObject.SetActive(false);
        var convoy = Scenes.EnemyPrefab<AllyConvoy>(prefabs, "GuardedConvoy", TankType.German_PanzerIV, AIType.Convoy);
        convoy.GetComponent<SetAI>().ConvoyWayPoint = new GameObject("GuardedWayPoint") { transform = { position = new Vector3(-200, 0, -700) } };
        convoy = Spawn(convoy, new Vector3(-200, 0, -300));
        // One escort for the three posts drives in from the east to the first, behind the convoy.
        var escort = Scenes.EnemyPrefab<EnemyTankAI>(prefabs, "Escort", TankType.German_PanzerIV, AIType.ConvoyDefence);
        escort.GetComponent<SetAI>().ConvoyToDefend = convoy.gameObject;
        Spawn(escort, convoy.transform.position + new Vector3(60, 0, 10), 270);
        Seconds(4);
        Assert.Equal(-300, convoy.transform.position.z, 1);
        Seconds(10);
        Assert.True(convoy.transform.position.z < -310, convoy.transform.position.ToString());
    }

    // The next shell that leaves the unit (the pool reuses shells, so one that is not leaving it now): its flight direction.
    static Vector3 NextShot(Transform from)
    {
        Func<Projectile[]> leaving = () => UnityEngine.Object.FindObjectsOfType<Projectile>().Where(p => p.gameObject.layer == LayerMask.NameToLayer("EnemyFire") && Vector3.Distance(p.transform.position, from.position) < 30).ToArray();
        var before = leaving();
        Projectile shell = null;
        Assert.True(EngineHost.RunUntil(() => (shell = leaving().FirstOrDefault(p => !before.Contains(p))) != null, 600));
        return shell.GetComponent<Rigidbody>().velocity;
    }

    static float Off(Vector3 shot, Vector3 from, Vector3 to) { return Vector3.Angle(new Vector3(shot.x, 0, shot.z), new Vector3(to.x - from.x, 0, to.z - from.z)); }

    [Fact]
    public void OnHardATanksShellsGoAtItsTargetNotWhereThePlayerWasAndAtTheNextOnceItsOwnIsDestroyed()
    {
        StartMission(2);
        var prefabs = new GameObject("Prefabs").transform;
        prefabs.gameObject.SetActive(false);
        Find("AllyShip").transform.position = new Vector3(-1000, 0, -1000);
        var convoy = Find("AllyConvoy").transform;
        convoy.position = new Vector3(0, 0, 230);
        player.transform.position = new Vector3(20, 0, 0);
        var tank = Spawn(Scenes.EnemyPrefab<EnemyTankAI>(prefabs, "Ambusher", TankType.German_PanzerIV, AIType.Ambush), new Vector3(0, 0, 100)).transform;

        // The player, 102 away, is nearer than the convoy: the tank fires at it.
        Assert.InRange(Off(NextShot(tank), tank.position, player.transform.position), 0, 10);
        // The player sails off: the convoy is the nearer, and the shells go at it, not where the player was.
        player.transform.position = new Vector3(0, 0, -300);
        Seconds(0.5f);
        Assert.InRange(Off(NextShot(tank), tank.position, convoy.position), 0, 15);
        // The convoy sinks and its wreck is gone: the tank turns on the player again.
        convoy.GetComponent<Health>().Damage(1000);
        Assert.True(EngineHost.RunUntil(() => convoy == null, 1800));
        Assert.InRange(Off(NextShot(tank), tank.position, player.transform.position), 0, 10);
    }

    [Fact]
    public void GotAttackedHandsOverTheAttackerWhileItsSearchLastsAndAgainAfterANewHit()
    {
        StartMission();
        // Two trees on the enemy ship watch it for hits: one forgets the attacker when the search ends, one keeps it.
        var ship = Find("EnemyShip");
        var watches = new[] { true, false }.Select(forget =>
        {
            var tree = ScriptableObject.CreateInstance<ExternalBehavior>();
            tree.BehaviorSource.RootTask = new BehaviorDesigner.Runtime.Tasks.Movement.GotAttacked { ResetReturnedObject = forget, returnedObject = new SharedGameObject { Name = "Attacker", IsShared = true } };
            var watch = new GameObject("Watch").AddComponent<BehaviorTree>();
            watch.transform.SetParent(ship.transform);
            Scenes.Set(watch, "externalBehavior", tree);
            Scenes.Set(watch, "restartWhenComplete", true);
            return watch;
        }).ToArray();
        EngineHost.Run(2);
        var health = ship.GetComponent<Health>();
        health.lastAttacker = player.transform;
        health.Damage(10);
        EngineHost.Run(2);
        Assert.All(watches, w => Assert.Equal(player, w.GetVariable("Attacker").GetValue()));
        // The search time (10 s) over, no one is handed over; a new hit starts a new search.
        Seconds(11);
        foreach (var w in watches) w.SetVariableValue("Attacker", null);
        EngineHost.Run(2);
        Assert.All(watches, w => Assert.Null(w.GetVariable("Attacker").GetValue()));
        health.Damage(10);
        EngineHost.Run(2);
        Assert.All(watches, w => Assert.Equal(player, w.GetVariable("Attacker").GetValue()));
    }

    [Fact]
    public void TheDifficultySelectorRunsItsDifficultysChildOnceAndWithinRangeFailsOutOfRange()
    {
        StartMission(1);
        var tree = ScriptableObject.CreateInstance<ExternalBehavior>();
        var selector = new DifficultySelector { gameDifficulty = new SharedInt { Name = "DifficultyLevel", IsShared = true, IsGlobal = true } };
        foreach (var distance in new[] { 10f, 50f, 10f }) selector.Children.Add(new WithinRange { Distance = distance, Target = player.transform });
        tree.BehaviorSource.RootTask = selector;
        var watch = new GameObject("Watch").AddComponent<BehaviorTree>();
        Scenes.Set(watch, "externalBehavior", tree);
        foreach (var (away, status) in new[] { (40, TaskStatus.Success), (60, TaskStatus.Failure) })
        {
            watch.transform.position = player.transform.position + new Vector3(0, 0, away);
            watch.EnableBehavior();
            EngineHost.Run(2);
            Assert.Equal(status, watch.ExecutionStatus);
        }
    }
}
