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
    static T Spawn<T>(T prefab, Vector3 at) where T : Component
    {
        return UnityEngine.Object.Instantiate(prefab.gameObject, at, Quaternion.Euler(0, 180, 0)).GetComponent<T>();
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
