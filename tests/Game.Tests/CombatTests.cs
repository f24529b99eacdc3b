// Jobs 24-30: the player's ship in mission 1, from the start, through the HUD the player taps.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using WelbeVel.UI;
using Xunit;

/// <summary>
/// Each test starts a fresh run through GameRun's Start, loads mission 1, drives the ship through
/// the HUD's handlers and advances the engine frame by frame. Whatever the game writes to the
/// console after loading is gathered in log, and the test fails at teardown if that text contains
/// "Exception".
/// </summary>
public class CombatTests : GameRun, IDisposable
{
    /// <summary>
    /// Console output goes here from LoadMission on; Dispose searches the collected text.
    /// </summary>
    readonly StringWriter log = new StringWriter();
    /// <summary>
    /// Set by LoadMission to the object tagged Player once the scenes are in.
    /// </summary>
    GameObject player;

    // Starts the game, picks mission 1 on Normal (with the saved ship, or the given one) and runs until its scenes are in.
    void StartMission(string shipId = null)
    {
        Start();
        // FindIndex gives -1 for an ID not in Database.Instance.Tanks, and that -1 would be stored
        // as the ship index; the index is set before loading so the mission spawns that ship.
        if (shipId != null) Account.Instance.CurrentShipIndex = Database.Instance.Tanks.FindIndex(x => x.ID == shipId);
        LoadMission();
    }

    void LoadMission()
    {
        Console.SetOut(log);
        // A counter rather than a flag: the wait below only ends when OnDoneHandler has fired
        // exactly once, so a second call before the check would keep done at 2 and run out the 600
        // frames.
        int done = 0;
        Action onDone = () => done++;
        LoadInScenes.OnDoneHandler += onDone;
        EventManager.SetCampain(0);
        EventManager.SetMission(1);
        EventManager.SetDifficulty(0);
        LoadInScenes.Instance.StartScenes();
        // 600 frames is 10 s at the 60 frames per second that Seconds assumes.
        Assert.True(EngineHost.RunUntil(() => done == 1, 600));
        // OnDoneHandler is reached through the type, so it is static; removing the handler keeps
        // later runs from counting into this closure.
        LoadInScenes.OnDoneHandler -= onDone;
        // Five more frames pass before the player is looked up and the tests begin.
        EngineHost.Run(5);
        player = GameObject.FindWithTag("Player");
    }

    /// <summary>
    /// The path is taken under the object named HUD; checks on panels that are expected to be
    /// hidden go through the HUD transform's Find instead.
    /// </summary>
    static T Hud<T>(string path) where T : Component { return GameObject.Find("HUD/" + path).GetComponent<T>(); }
    /// <summary>
    /// Only delta is set; the camera drag below takes its size from it.
    /// </summary>
    static PointerEventData Pointer(Vector2 delta = default) { return new PointerEventData(null) { delta = delta }; }
    /// <summary>
    /// Calls the EventTrigger's pointer-down handler directly, with no raycast, so the button
    /// counts as held until Release.
    /// </summary>
    static void Press(string path) { Hud<EventTrigger>(path).OnPointerDown(Pointer()); }
    static void Release(string path) { Hud<EventTrigger>(path).OnPointerUp(Pointer()); }
    /// <summary>
    /// Frames at 60 per second, truncated: 0.1 s gives 6 frames and 1.5 s gives 90.
    /// </summary>
    static void Seconds(float seconds) { EngineHost.Run((int)(seconds * 60)); }
    static Health HealthOf(string name) { return GameObject.Find(name).GetComponent<Health>(); }
    /// <summary>
    /// All Projectile objects in the scene; tests count shells and torpedoes with it.
    /// </summary>
    static Projectile[] Flying() { return UnityEngine.Object.FindObjectsOfType<Projectile>(); }

    // Moves a mission ship to a place in front of the player, as sailing there would.
    static Transform Put(string name, Vector3 at)
    {
        var ship = GameObject.Find(name).transform;
        // Only the transform moves; callers use the returned transform as a target or a reference
        // point.
        ship.position = at;
        return ship;
    }

    // No run may log an exception.
    void IDisposable.Dispose()
    {
        // Output goes back to standard output first, so the assert message and later runs are not
        // written into log.
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        // GameRun's teardown runs before the check, so anything it logs is searched too.
        base.Dispose();
        Assert.True(!log.ToString().Contains("Exception"), log.ToString());
    }

    [Fact]
    public void TheChosenShipSpawnsAtTheSpawnPointWithItsSavedUpgradesAndFlag()
    {
        // Only Start here: the saved settings must be in place before LoadMission spawns the ship.
        Start();
        // The garage's choice, flag and upgrades as the shop keeps them: the Tiger with its main guns and armour at level 5.
        var stats = CharacterShip.CreateDefaultShipsStats();
        stats.GetUpgrade(UpgradeSlotType.PrimairyGun).Level = 5;
        stats.GetUpgrade(UpgradeSlotType.Armor).Level = 5;
        // The stats are kept as XML in SecurePlayerPrefs under the ship ID followed by "_Stats".
        SecurePlayerPrefs.SetString(Scenes.Tiger + "_Stats", WelbeVel.Serialize.SerializeToString.XmlSerializeToString(stats));
        Account.Instance.CurrentShipIndex = Database.Instance.Tanks.FindIndex(x => x.ID == Scenes.Tiger);
        Account.Instance.CurrentFlag = "Pirate";
        // LoadMission rather than StartMission, so Start is not run again after these settings are
        // written.
        LoadMission();

        var ship = player.GetComponent<PlayerShip>();
        Assert.Equal(Scenes.Tiger, ship.ShipID);
        Assert.Equal(GameObject.Find("PlayerSpawner").transform.position, player.transform.position);
        // Expected values are written as sums: 35 + 60 × 0.9 = 89 hit points here and 35 + 115 ×
        // 0.8 = 127 flamethrower damage below, compared to 3 decimal places.
        Assert.Equal(35 + 60 * 0.9f, player.GetComponent<Health>().StartHealth, 3);
        Assert.Equal(35 + 115 * 0.8f, EventManager.RequestSpecialDamage(SpecialType.Flamethrower), 3);
        Assert.Equal(8, player.GetComponent<EVP.VehicleController>().maxSpeedForward, 3);
        Assert.Equal(30, ship.ShipSize);
        // Single also asserts that exactly one fireable group is controllable; the other group is
        // the non-controllable one checked below.
        var main = ship.Fireables.Single(f => f.Controllable);
        // Instantiate names its copies with "(Clone)", so both guns are spawned copies of the 128
        // mm cannon object.
        Assert.Equal(new[] { "Cannon_128mm(Clone)", "Cannon_128mm(Clone)" }, main.Guns.Select(g => g.name));
        Assert.Equal(new[] { "AA_20mm(Clone)", "AA_20mm(Clone)" }, ship.Fireables.Single(f => !f.Controllable).Guns.Select(g => g.name));
        // The flag's texture is loaded from the Resources path "Flags/" + flag name + "_Texture".
        Assert.Equal(Resources.Load<Texture>("Flags/Pirate_Texture"), player.GetComponentInChildren<Flag>().GetComponent<SkinnedMeshRenderer>().material.mainTexture);
    }

    [Fact]
    public void ThrottleAndTurnButtonsSailTheShipAndTheSpeedShowsOnTheHud()
    {
        StartMission();
        EventManager.SetMovementControl((int)ThrottleType.Paddels);
        Assert.True(Hud<Transform>("Paddels").gameObject.activeSelf);
        // The joystick panel is inactive, so it is reached through the HUD transform's Find.
        Assert.False(GameObject.Find("HUD").transform.Find("Joystick").gameObject.activeSelf);
        var status = Hud<Status>("Status");
        // A whole number followed by a size tag with the unit, either Kmh or Mph, since the unit
        // is not fixed by this test.
        Assert.Matches(@"^0 <size=16>(Kmh|Mph)</size>$", status.SpeedText.text);

        Press("Paddels/Throttle");
        Press("Paddels/Left");
        Seconds(2);
        Release("Paddels/Throttle");
        Release("Paddels/Left");
        Assert.True(player.transform.position.z > 3);
        // eulerAngles.y lies in 0..360, so a left turn from heading 0 reads as 300 to 350, that is
        // 10 to 60 degrees left.
        Assert.InRange(player.transform.eulerAngles.y, 300, 350);
        Assert.InRange(status.speedBar.fillAmount, 0.9f, 1f);
        Assert.Matches(@"^[1-9]\d* <size=16>(Kmh|Mph)</size>$", status.SpeedText.text);

        // Left and right together do not turn; without throttle the ship keeps its speed, and the brake slows it.
        Seconds(1.5f);
        var heading = player.transform.eulerAngles.y;
        Press("Paddels/Left");
        Press("Paddels/Right");
        Seconds(1);
        // Compared to 2 decimal places: holding both turn buttons keeps the heading.
        Assert.Equal(heading, player.transform.eulerAngles.y, 2);
        Assert.InRange(status.speedBar.fillAmount, 0.9f, 1f);
        Press("Paddels/Brake");
        Seconds(1);
        // One second of braking takes the speed bar from full to about half.
        Assert.InRange(status.speedBar.fillAmount, 0.4f, 0.6f);
        // Braked to 0 on the speed bar, the ship coasts to a stop.
        Assert.True(EngineHost.RunUntil(() => status.speedBar.fillAmount < 0.01f, 120));
        Release("Paddels/Brake");
        Seconds(3);
        var stopped = player.transform.position;
        Seconds(1);
        // Exact equality: after 3 s of coasting the ship no longer moves at all.
        Assert.Equal(stopped, player.transform.position);

        EventManager.SetMovementControl((int)ThrottleType.Joystick);
        Assert.True(Hud<Transform>("Joystick").gameObject.activeSelf);
        Assert.False(GameObject.Find("HUD").transform.Find("Paddels").gameObject.activeSelf);
    }

    [Fact]
    public void TheCameraTurnsByTouchAndTiltLocksOnEnemiesZoomsAndShakes()
    {
        StartMission();
        var camera = UnityEngine.Object.FindObjectOfType<GameCamera>();
        var panel = Hud<CameraTouchPanel>("TouchControls/CameraTouchPanel");
        // Drags the panel once by dx pixels, holds 0.5 s, releases, waits 1.5 s and returns the
        // camera's yaw from 0 as a signed angle, so 350 degrees reads as -10.
        Func<float, float> drag = dx =>
        {
            panel.OnDrag(Pointer(new Vector2(dx, 0)));
            Seconds(0.5f);
            panel.OnPointerUp(Pointer());
            Seconds(1.5f);
            return Mathf.DeltaAngle(0, camera.transform.eulerAngles.y);
        };
        var yaw = drag(25);
        Assert.InRange(yaw, 5, 90);
        Seconds(0.5f);
        // The yaw stays where the drag left it; the camera does not drift back.
        Assert.Equal(yaw, Mathf.DeltaAngle(0, camera.transform.eulerAngles.y), 1);

        // The slider doubles the sensitivity, and a drag turns twice as far; the setting is kept.
        Assert.Equal(0, drag(-25), 0);
        // Setting value goes through Slider.Set, which clamps it to the slider's range and invokes
        // onValueChanged only when the value changes.
        Hud<Slider>("Sensitivity").value = 2;
        Assert.Equal(2 * yaw, drag(25), 0);
        // The setting is stored in plain PlayerPrefs under "Sensitivity".
        Assert.Equal(2, PlayerPrefs.GetFloat("Sensitivity"));

        // Tilting the phone turns it too, with the touch panel hidden.
        EventManager.SetCameraControl((int)ControlType.Tilt);
        Assert.False(GameObject.Find("HUD").transform.Find("TouchControls").gameObject.activeSelf);
        var before = camera.transform.eulerAngles.y;
        // The accelerometer reading is set to x -0.5; within 0.5 s the yaw must fall by more than
        // 10 degrees.
        EngineHost.SetAcceleration(new Vector3(-0.5f, -1, 0));
        Seconds(0.5f);
        Assert.True(Mathf.DeltaAngle(before, camera.transform.eulerAngles.y) < -10);

        // The next mission starts with the kept sensitivity.
        EngineHost.Reset();
        StartMission();
        Assert.Equal(2, Hud<Slider>("Sensitivity").value);
        Assert.Equal(10, UnityEngine.Object.FindObjectOfType<GameCamera>().HoriontalSpeed);
    }

    [Fact]
    public void AimingAtAnEnemyLocksOnAndShowsItsNameAndHealthAnAllyShowsGreen()
    {
        StartMission();
        Transform locked = null;
        // The handler stores the last transform passed to OnTargetLocked.
        EventManager.GenericDelegate<Transform> onLock = t => locked = t;
        EventManager.OnTargetLocked += onLock;
        var aim = Hud<Targetting>("Targetting");

        // The ally alone, 100 ahead, must tint the crosshair green without a lock.
        Put("AllyShip", new Vector3(0, 0, 100));
        Seconds(0.2f);
        Assert.Equal(Color.green, aim.AimCrosshair.GetComponent<Image>().color);
        Assert.Null(locked);
        Assert.Equal("铠装坦克", aim.Name.text);

        // The ally is moved aside so the damaged enemy, 150 ahead, is the one aimed at.
        Put("AllyShip", new Vector3(-40, 0, 60));
        var enemy = Put("EnemyShip", new Vector3(0, 0, 150));
        HealthOf("EnemyShip").Damage(25);
        Seconds(0.2f);
        // OnTargetLocked is static and is unsubscribed before the asserts, so a failing assert
        // does not leave the handler attached.
        EventManager.OnTargetLocked -= onLock;
        Assert.Equal(enemy, locked);
        Assert.Equal(Color.red, aim.AimCrosshair.GetComponent<Image>().color);
        Assert.Equal("铠装坦克 IV", aim.Name.text);
        Assert.True(aim.TargetHealth.gameObject.activeSelf);
        Assert.Equal(0.75f, aim.HealthBar.fillAmount, 3);
    }

    [Fact]
    public void TheFireButtonShootsTheAimedOrLockedTargetAndTheSideGunsTheWeakestInRange()
    {
        StartMission();
        // The main camera's local position stays zero until something shakes it.
        var shake = Camera.main.transform;
        var enemy = HealthOf("EnemyShip");
        var boss = HealthOf("BossShip");

        // Aimed at the enemy 320 ahead, out of lock-on and side-gun range: one volley of two shells however long the button is held.
        Press("Fire");
        Seconds(0.1f);
        Assert.NotEqual(Vector3.zero, shake.localPosition);
        Seconds(0.4f);
        Release("Fire");
        // Two shells after a 0.5 s hold: holding longer than the volley fires no more.
        Assert.Equal(2, Flying().Length);
        Seconds(2.5f);
        Assert.Empty(Flying());
        // 30.5 is 100 − 69.5, and the boss, not aimed at, keeps 300.
        Assert.Equal(30.5f, enemy.CurrentHealth, 3);
        Assert.Equal(300, boss.CurrentHealth);

        // Both in side-gun range: the side guns shoot the weaker until it dies, then turn on the other.
        Put("EnemyShip", new Vector3(60, 0, 180));
        Put("BossShip", new Vector3(-60, 0, 180));
        Seconds(2);
        // After 2 s the weaker enemy is down by 15.6, from 30.5 to 14.9, while the boss is
        // untouched.
        Assert.Equal(30.5f - 15.6f, enemy.CurrentHealth, 3);
        Assert.Equal(300, boss.CurrentHealth);
        Seconds(3);
        Assert.False(enemy.IsAlive());
        // Once the enemy is dead the side guns move on, and the boss is at 300 − 15.6 = 284.4.
        Assert.Equal(300 - 15.6f, boss.CurrentHealth, 3);

        // Locked on, the main guns' shells fly at the target.
        var target = Put("BossShip", new Vector3(0, 0, 150));
        Seconds(0.2f);
        var before = Flying();
        Press("Fire");
        // A single frame between press and release.
        EngineHost.Step();
        Release("Fire");
        // Except leaves only the projectiles launched this frame, dropping any that were already
        // flying.
        var fired = Flying().Except(before).ToArray();
        Assert.InRange(fired.Length, 2, 4);
        // Whatever their count, every new projectile must head within 5 degrees of the line from
        // it to the boss.
        Assert.All(fired, p => Assert.True(Vector3.Angle(p.GetComponent<Rigidbody>().velocity, target.position - p.transform.position) < 5));
        Seconds(1.5f);
        // At most 300 − 15.6 − 69.5 = 214.9 once the locked volley lands.
        Assert.True(boss.CurrentHealth <= 300 - 15.6f - 69.5f);
    }

    // One volley from the main guns at what the camera aims at, 320 ahead.
    static void Volley()
    {
        Press("Fire");
        // 0.1 s is 6 frames of holding Fire.
        Seconds(0.1f);
        Release("Fire");
    }

    [Fact]
    public void MainGunsSwitchedOffAndOnAgainFireAndAShellsBlastHurtsAnEnemyBesideItsTarget()
    {
        StartMission();
        var main = player.GetComponent<PlayerShip>().Fireables.Single(f => f.Controllable);
        // The main guns are off for one frame and then enabled again, so the volley below tests
        // firing after a disable and enable.
        main.enabled = false;
        EngineHost.Step();
        main.enabled = true;
        // The boss lies beside the enemy's bow, 4 from where the shells strike: the blast (radius 5) reaches it too.
        Put("BossShip", new Vector3(19, 0, 311.5f));
        Volley();
        Assert.Equal(2, Flying().Length);
        Seconds(3);
        Assert.Equal(30.5f, HealthOf("EnemyShip").CurrentHealth, 3);
        // The same volley leaves the enemy at 30.5 and the boss beside it at 300 − 69.5 = 230.5.
        Assert.Equal(300 - 69.5f, HealthOf("BossShip").CurrentHealth, 3);
    }

    [Fact]
    public void ASecondDamagePickupKeepsItsBonusForItsFullTime()
    {
        StartMission();
        // The enemy is sent 2000 behind, leaving the boss alone at 320, where a volley lands.
        Put("EnemyShip", new Vector3(0, 0, -2000));
        Put("BossShip", new Vector3(0, 0, 320));
        var pickup = Database.Instance.GetPickup(PickupType.DamageIncrease).Prefab;
        // Each pickup is spawned on the player, so it is taken without sailing to it.
        UnityEngine.Object.Instantiate(pickup, player.transform.position, Quaternion.identity);
        Seconds(6);
        UnityEngine.Object.Instantiate(pickup, player.transform.position, Quaternion.identity);
        Seconds(6);
        // 12 s after the first pickup and 6 after the second, the main guns still deal half again their damage.
        Volley();
        Seconds(3);
        // 69.5 × 1.5 = 104.25, leaving the boss at 195.75.
        Assert.Equal(300 - 69.5f * 1.5f, HealthOf("BossShip").CurrentHealth, 3);
    }

    /// <summary>
    /// Find gives null when the HUD has no power of that type, and the callers would then throw.
    /// </summary>
    static SpecialPowers.Power Special(SpecialType type) { return Hud<SpecialPowers>("SpecialPowers").Specials.Find(x => x.Type == type); }

    // Taps a special power's button and returns its label.
    static string Use(SpecialType type)
    {
        // onClick.Invoke runs the listeners directly and skips Button's active and interactable
        // checks, so refusing a tap at 0 is left to the game's own listener.
        Special(type).Button.onClick.Invoke();
        return Special(type).Label.text;
    }

    static void Stock(SpecialType type, int amount)
    {
        // The amount is written straight into the account, and AccountChanged is then called so
        // the labels read by Use can reflect it.
        Account.Instance.SpecialPowerAmounts[type] = amount;
        Account.Instance.AccountChanged();
    }

    [Fact]
    public void EachSpecialPowerSpendsOneAndFiresOrRepairsAndNoneIsLeftToUseAtZero()
    {
        // Torpedoes kept, then quit twice in a mission: a quit leaves nothing behind to answer the next run's taps.
        StartMission();
        Stock(SpecialType.Torpedo, 3);
        // After two quits and restarts, Use(Torpedo) must still take 3 down to exactly "2", so no
        // handler left from an earlier run spends a torpedo as well.
        for (int quit = 0; quit < 2; quit++) { EngineHost.Reset(); StartMission(); }
        // 1000 damage to each of the others leaves the boss as the only enemy.
        foreach (var name in new[] { "EnemyShip", "EnemyTank Invader", "PatrolTank Patrol", "GroundGun" }) HealthOf(name).Damage(1000);
        var boss = HealthOf("BossShip");
        Stock(SpecialType.Missile, 1);
        Stock(SpecialType.Airstrike, 1);
        Stock(SpecialType.Torpedo, 3);
        Stock(SpecialType.Repair, 2);

        // A missile homes on the boss, the last enemy afloat; the airstrike's plane comes over the player and its missile follows.
        Assert.Equal("0", Use(SpecialType.Missile));
        Seconds(5);
        // One missile hit takes the boss from 300 to 230.5, and the airstrike's missile takes it
        // to 300 − 2 × 69.5 = 161.
        Assert.Equal(300 - 69.5f, boss.CurrentHealth, 3);
        Assert.Equal("0", Use(SpecialType.Airstrike));
        // The plane is at height 60 on the frame of the tap.
        Assert.Equal(60, GameObject.Find("AirstrikePlane").transform.position.y);
        Seconds(8);
        Assert.Equal(300 - 2 * 69.5f, boss.CurrentHealth, 3);

        // Three torpedoes run 750 ahead, one straight and one to each side.
        Assert.Equal("2", Use(SpecialType.Torpedo));
        var torpedoes = Flying();
        Assert.Equal(3, torpedoes.Length);
        // The sign of each rounded x velocity, sorted, must be -1, 0 and 1: one to each side and
        // one straight ahead.
        Assert.Equal(new[] { -1, 0, 1 }, torpedoes.Select(t => Math.Sign(Mathf.Round(t.GetComponent<Rigidbody>().velocity.x))).OrderBy(x => x));

        // Repair heals the hull; at 0 the button is refused and its label shows it.
        var hull = player.GetComponent<Health>();
        hull.Damage(40);
        // From 2 repairs, one is spent and the hull is back at StartHealth.
        Assert.Equal("1", Use(SpecialType.Repair));
        Assert.Equal(hull.StartHealth, hull.CurrentHealth);
        Assert.Equal("0", Use(SpecialType.Repair));
        hull.Damage(40);
        // With none left the tap changes nothing: the label stays "0" and the hull stays 40 down.
        Assert.Equal("0", Use(SpecialType.Repair));
        Assert.Equal(hull.StartHealth - 40, hull.CurrentHealth, 3);
        Assert.Equal(Hud<SpecialPowers>("SpecialPowers").EmptyColor, Special(SpecialType.Repair).Label.color);
    }

    [Fact]
    public void TheCrocodilesFlamethrowerIsFreeAndBurnsWhatItTouchesForItsDuration()
    {
        // The ship ID is passed so StartMission selects the Crocodile before loading.
        StartMission("UK_Crocodile");
        Assert.True(Special(SpecialType.Flamethrower).Infinity.activeSelf);
        var flames = player.GetComponentInChildren<FlamethrowerCollision>().GetComponent<ParticleSystem>();
        Assert.False(flames.isPlaying);

        // The label reads "0" even though the flamethrower is free and fires.
        Assert.Equal("0", Use(SpecialType.Flamethrower));
        Assert.True(flames.isPlaying);
        var ship = Put("AllyShip", new Vector3(0, 0, 30));
        // EngineHost.ParticleCollision reports a hit of the flames on the collider of the ally's
        // child object.
        EngineHost.ParticleCollision(flames, ship.GetComponentInChildren<Collider>().gameObject, ship.position);
        Seconds(0.5f);
        // The ally's loss after 0.5 s, measured from 100, must lie between 9% and 11% of 69.5,
        // which is 6.255 to 7.645.
        Assert.InRange(100 - ship.GetComponent<Health>().CurrentHealth, 0.09f * 69.5f, 0.11f * 69.5f);
        Seconds(5);
        Assert.False(flames.isPlaying);
    }

    [Fact]
    public void HitsSinkAnEnemyOnceItDropsAPickupAndIsRemovedAPropBreaksAndThePlayersDeathFailsTheMission()
    {
        StartMission();
        var killed = new System.Collections.Generic.List<Transform>();
        bool failed = false;
        // The method group adds every killed transform to the list.
        EventManager.GenericDelegate<Transform> onKill = killed.Add;
        MissionEvents.Event onFail = () => failed = true;
        EventManager.OnEnemyKilled += onKill;
        MissionEvents.OnMissionFail += onFail;
        // Both events are static; the finally block removes the handlers even when an assert
        // fails.
        try
        {
            var enemy = GameObject.Find("EnemyShip");
            var model = enemy.GetComponentInChildren<ShipObject>().transform;
            var health = enemy.GetComponent<Health>();
            // 4 × 40 = 160 damage; the enemy must still be reported only once, so damage after the
            // kill raises no second OnEnemyKilled.
            for (int i = 0; i < 4; i++) health.Damage(40);
            Assert.Equal(new[] { enemy.transform }, killed);
            Assert.Equal("Hitmarker", EngineHost.AnimatorState(GameObject.FindWithTag("Hitmarker").GetComponent<Animator>()));
            // An explosion must be playing just above the waterline, at a height between 0 and
            // 0.2.
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<ParticleSystem>(), p => p.name == "Explosion(Clone)" && p.isPlaying && p.transform.position.y > 0 && p.transform.position.y < 0.2f);
            // Single also asserts that exactly one pickup lies at the enemy's position.
            var drop = UnityEngine.Object.FindObjectsOfType<Pickup>().Single(p => p.transform.position == enemy.transform.position);
            Assert.Contains(drop.Type, Scenes.Pickups);

            Seconds(10);
            Assert.True(model.position.y < 0);
            // enemy == null uses Unity's equality on objects, which is true once the object has
            // been destroyed; up to 3000 frames are allowed.
            Assert.True(EngineHost.RunUntil(() => enemy == null, 3000));

            var crate = GameObject.Find("Crate").GetComponent<DestructiblePropHealth>();
            crate.Damage(50);
            Assert.False(crate.PropAlive.activeSelf);
            Assert.True(crate.PropDestroyed.activeSelf);
            Assert.True(crate.PropDestroyed.GetComponentInChildren<ParticleSystem>().isPlaying);
            // The broken crate is reported through OnEnemyKilled too, as its last entry.
            Assert.Equal(crate.transform, killed.Last());

            Assert.False(failed);
            player.GetComponent<Health>().Damage(1000);
            // The mission fails during the Damage call itself, with no frame in between.
            Assert.True(failed);
        }
        finally
        {
            EventManager.OnEnemyKilled -= onKill;
            MissionEvents.OnMissionFail -= onFail;
        }
    }

    [Fact]
    public void SailingOverPickupsPaysEachOnceAndOnlyThePlayerCollectsAnEnemysDrop()
    {
        StartMission();
        var message = Hud<PickupMessage>("PickupMessage").Message;
        Press("Joystick/Throttle");
        // Holding the throttle sails the ship forward until the first payout, within 600 frames.
        Assert.True(EngineHost.RunUntil(() => Account.Instance.SoftCurrency != 0, 600));
        Assert.Equal(200, Account.Instance.SoftCurrency);
        Assert.Equal("+200 纸币", message.text);
        Assert.True(EngineHost.RunUntil(() => Account.Instance.SpecialPowerAmounts[SpecialType.Torpedo] != 0, 600));
        Assert.Equal("+1 鱼雷", message.text);
        Assert.Equal("1", Special(SpecialType.Torpedo).Label.text);
        Release("Joystick/Throttle");
        Seconds(2);
        Assert.Equal(200, Account.Instance.SoftCurrency);
        Assert.Equal(1, Account.Instance.SpecialPowerAmounts[SpecialType.Torpedo]);
        // After 2 s of coasting, the amounts are unchanged and no pickup is left on the line x =
        // 0, so each one paid once.
        Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<Pickup>(), p => p.transform.position.x == 0);

        // The enemy's drop: the boss passing over it leaves it, the player takes it.
        var enemy = GameObject.Find("EnemyShip").transform;
        enemy.GetComponent<Health>().Damage(100);
        // The enemy's drop lies exactly at the enemy's position.
        var drop = UnityEngine.Object.FindObjectsOfType<Pickup>().Single(p => p.transform.position == enemy.position);
        Put("BossShip", enemy.position);
        Seconds(1);
        // A destroyed object still compares false as a bool in Unity but is not a null reference,
        // so the conversion lets NotNull and Null see whether the drop was destroyed.
        Assert.NotNull(drop ? drop : null);
        // The player is set 10 behind the drop along z and collects it within a second.
        player.transform.position = drop.transform.position - new Vector3(0, 0, 10);
        Seconds(1);
        Assert.Null(drop ? drop : null);
    }

    [Fact]
    public void TheHudShowsHealthWithARedPulseWhenLowRadarBlipsAndTheBossAndConvoyBars()
    {
        StartMission();
        var status = Hud<Status>("Status");
        var hull = player.GetComponent<Health>();
        var start = status.HealthBar.color;
        hull.Damage(hull.StartHealth * 0.4f);
        // The bar is checked before any frame runs, so it updates within the Damage call.
        Assert.Equal(0.6f, status.HealthBar.fillAmount, 3);
        Seconds(0.3f);
        Assert.Equal(start, status.HealthBar.color);
        hull.Damage(hull.StartHealth * 0.4f);
        Seconds(0.3f);
        Assert.Equal(0.2f, status.HealthBar.fillAmount, 3);
        // At 0.2 the bar changes colour, and its red channel is full.
        Assert.NotEqual(start, status.HealthBar.color);
        Assert.Equal(1, status.HealthBar.color.r);

        var radar = Hud<GameRadar>("Radar").thisRadar;
        Assert.Equal(7, radar.GetComponentsInChildren<Image>().Length);
        HealthOf("EnemyShip").Damage(100);
        EngineHost.Step();
        // One blip goes away one frame after the enemy dies.
        Assert.Equal(6, radar.GetComponentsInChildren<Image>().Length);
        Hud<GameRadar>("Radar").ResetRadar();
        EngineHost.Step();
        Assert.Empty(radar.GetComponentsInChildren<Image>());

        var boss = Hud<BossSliderUI>("BossSlider");
        HealthOf("BossShip").Damage(150);
        EngineHost.Step();
        Assert.True(boss.HideObject.activeSelf);
        Assert.Equal("敌人老大: Panther", boss.BossName.text);
        // 150 of the boss's 300 gives 0.5.
        Assert.Equal(0.5f, boss.BossSlider.fillAmount, 3);

        var convoy = Hud<ConvoyUI>("Convoy");
        Assert.True(convoy.ConvoySliderObj.activeSelf);
        HealthOf("AllyShip").Damage(50);
        // Checked without running a frame, so the convoy bar updates within the Damage call.
        Assert.Equal(0.75f, convoy.ConvoySlider.fillAmount, 3);
    }
}
