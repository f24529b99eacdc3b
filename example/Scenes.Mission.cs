// The mission scenes LoadInScenes loads for mission 1: the campaign's sea, Essentials (the player's ship, the camera, the input and the HUD) and Mission1 (the mission, its targets and pickups).
using System.Collections.Generic;
using EVP;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using WelbeVel.UI;

public static partial class Scenes
{
    /// <summary>
    /// The names used as the registered scene names below; Campaign's value differs from its field
    /// name.
    /// </summary>
    public const string Campaign = "CampaignBulge", Essentials = "Essentials", Mission1 = "Mission1";

    // Registers the scenes a campaign-1 mission loads, and sets the project's layer collision matrix.
    public static void RegisterMissionScenes()
    {
        // Each scene is registered with EngineHost under a number, 2 to 6 here, a name and the
        // build callback for that scene.
        EngineHost.RegisterScene(2, Campaign, BuildCampaign);
        // The Essentials scene gets two build steps in one callback: BuildEssentials runs first,
        // then BuildMissionUi.
        EngineHost.RegisterScene(3, Essentials, () => { BuildEssentials(); BuildMissionUi(); });
        // Victory passes two trailing names to BuildFinishAnimation and defeat passes one.
        EngineHost.RegisterScene(4, "VictoryAnimation", () => BuildFinishAnimation<MissionFinishEvents>("Victory", "MissionCompleteAnimationFinished", "enableOnMissionComplete", "enableOnSpecialMissioncomplete"));
        EngineHost.RegisterScene(5, "DefeatAnimation", () => BuildFinishAnimation<MissionFinishEvents>("Defeat", "MissionFailAnimationFinished", "enableOnMissionFail"));
        EngineHost.RegisterScene(6, Mission1, BuildMission1);
        // The collision matrix is set after all scenes are registered; a second call sets the same
        // values again, since every pair is recomputed from the same table.
        RegisterCampaignScenes();
        SetLayerCollisions();
    }

    // Which layers meet: the player's fire hits enemies, props and the sea, the enemies' fire the player and the allies,
    // the side guns' detection sphere sees only enemies, and the player alone enters pickups, the ground guns' range and endless spawn points.
    static void SetLayerCollisions()
    {
        // All eleven names must be layers defined in the project, because LayerMask.NameToLayer
        // returns -1 for a name it does not know.
        string[] layers = { "Default", "Water", "Player", "Enemy", "Ally", "PlayerFire", "EnemyFire", "EnemyDetection", "PlayerTriggers", "SpecialPower", "EnemySpawner" };
        // Each pair that collides is written once, in either order, because the loop below checks
        // both orders. "Enemy PlayerFire" also covers PlayerFire against Enemy. Any pair left out
        // is ignored. For example, "PlayerFire EnemyFire" is absent, so the two kinds of fire pass
        // through each other, and "Player Player" is absent, so player colliders ignore each
        // other.
        var meet = new HashSet<string>
        {
            "Default Default", "Default Player", "Default Enemy", "Default Ally", "Default PlayerFire", "Default EnemyFire", "Default SpecialPower",
            "Water PlayerFire", "Water EnemyFire", "Water SpecialPower",
            "Player Enemy", "Player Ally", "Player EnemyFire", "Player PlayerTriggers", "Player EnemySpawner",
            "Enemy Enemy", "Enemy Ally", "Enemy PlayerFire", "Enemy EnemyDetection", "Enemy SpecialPower",
            "Ally Ally", "Ally EnemyFire",
        };
        // The loop visits all 121 ordered pairs, including each layer with itself. The third
        // argument is true, meaning ignore, when neither order is in the set. The two orders
        // always get the same answer, so visiting a pair twice does no harm. Layers outside these
        // eleven keep whatever the project already sets.
        foreach (var a in layers)
            foreach (var b in layers)
                Physics.IgnoreLayerCollision(LayerMask.NameToLayer(a), LayerMask.NameToLayer(b), !meet.Contains(a + " " + b) && !meet.Contains(b + " " + a));
    }

    // The campaign scene: the sea, its surface at height 0.
    static void BuildCampaign()
    {
        // The Water layer meets only PlayerFire, EnemyFire and SpecialPower in the matrix, so
        // ships pass through the sea and only fire strikes it.
        var sea = new GameObject("Sea") { layer = LayerMask.NameToLayer("Water") };
        var box = sea.AddComponent<BoxCollider>();
        // The box is 10 high with its centre 5 below the object, so it spans y from -10 to 0 and
        // its top face is the surface at height 0. At 5000 wide it reaches 2500 each way.
        box.center = new Vector3(0, -5, 0);
        box.size = new Vector3(5000, 10, 5000);
    }

    // Essentials: the enemy tracker, the player's spawn point and ship, the camera, the HUD, the airstrike and the music.
    static void BuildEssentials()
    {
        BuildMusic();
        new GameObject("EnemyTracker").AddComponent<EnemyTracker>();
        new GameObject("PlayerSpawner").AddComponent<PlayerSpawner>();

        var player = BuildPlayer();
        var camera = BuildCamera();
        BuildHud(camera);

        var aircraft = new GameObject("AirstrikePlane");
        // The plane is kept inactive as the object handed to the spawner, with its
        // HomingMissileDrop recharge already set to 1.
        aircraft.AddComponent<HomingMissileDrop>().RechargeTime = 1;
        aircraft.SetActive(false);
        var airstrike = new GameObject("Airstrike").AddComponent<AirstrikeSpawner>();
        airstrike.Aircraft = aircraft;
        airstrike.SpawnOffset = new Vector3(0, 60, 0);
        // Using a power-up raises PowerUpsEvent.OnUse, which calls the airstrike's Spawn.
        new GameObject("PowerUpsEvent").AddComponent<PowerUpsEvent>().OnUse.AddListener(airstrike.Spawn);
    }

    // The player's ship: the vehicle and its health, the special weapons, the flag pole; the ship model spawns under ShipObject.
    static PlayerShip BuildPlayer()
    {
        // The Player layer places the ship in the collision matrix: it meets Default, Enemy, Ally,
        // EnemyFire, PlayerTriggers and EnemySpawner.
        var go = new GameObject("Player") { tag = "Player", layer = LayerMask.NameToLayer("Player") };
        // Gravity is off because Player does not collide with Water, so a falling ship would drop
        // through the sea's box.
        go.AddComponent<Rigidbody>().useGravity = false;
        go.AddComponent<VehicleController>();
        go.AddComponent<SetVehicleStats>();
        go.AddComponent<Player>();
        var health = go.AddComponent<PlayerHealth>();
        health.ExplosionParticlePrefab = MissionAsset("Explosion");
        health.ExplosionLayerMask = LayerMask.GetMask("Water");
        health.RepairSound = EngineHost.CreateAudioClip("repair", 1);
        var ship = go.AddComponent<PlayerShip>();
        ship.Speed = 10;
        ship.Acceleration = 5;
        ship.RotationSpeed = 30;
        // A straight line from (0,0) to (1,1), so over 0 to 1 the curve returns its input.
        ship.BankCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        // The same child serves as both ShipObject and SpawnParent, and the flag spawner below
        // sits on it so it moves with the ship model.
        ship.ShipObject = ship.SpawnParent = Child("ShipObject", go.transform).transform;
        // This mask matches what PlayerFire meets in the collision matrix, apart from
        // SpecialPower, so the two should be changed together.
        ship.FireLayer = LayerMask.GetMask("Default", "Water", "Enemy");
        var flag = Child("FlagSpawner", ship.ShipObject).AddComponent<FlagSpawner>();
        flag.FlagPrefab = MissionAsset("Flag");
        // Resources.Load returns null if no texture exists at that path.
        flag.DefaultFlag = Resources.Load<Texture>("Flags/Default_Texture");

        var specials = Child("Specials", go.transform);
        // The Torpedo power fires FlakCannon projectiles from 1 unit up, and the Missile power
        // fires homing missiles from 4 units up.
        Special(specials.transform, SpecialType.Torpedo, ProjectileType.FlakCannon, new Vector3(0, 1, 0));
        Special(specials.transform, SpecialType.Missile, ProjectileType.HomingMissile, new Vector3(0, 4, 0));
        return ship;
    }

    // A special power's weapon: its launcher gun with one fire position.
    static void Special(Transform parent, SpecialType type, ProjectileType projectile, Vector3 at)
    {
        // The weapon child is named after the enum value, e.g. "Torpedo".
        var weapon = Child(type.ToString(), parent);
        var fireable = weapon.AddComponent<SpecialFireable>();
        fireable.SpecialPowerType = type;
        fireable.ProjectileType = projectile;
        var launcher = Child("Launcher", weapon.transform);
        launcher.transform.localPosition = at;
        var gun = launcher.AddComponent<Gun>();
        // The single fire position sits at the launcher's own origin, since it is given no offset.
        gun.FirePositions = new[] { Child("FirePosition", launcher.transform).transform };
        fireable.Guns.Add(gun);
    }

    // The camera rig: GameCamera follows the player; its child holds the camera, which shakes when the guns fire, and the zoom.
    static GameCamera BuildCamera()
    {
        var rig = new GameObject("GameCamera");
        var view = Child("MainCamera", rig.transform);
        // The MainCamera tag is what Camera.main looks for.
        view.tag = "MainCamera";
        view.AddComponent<Camera>();
        var shake = view.AddComponent<CameraShake>();
        shake.Duration = 0.3f;
        shake.Intensity = 0.5f;
        shake.Vibrato = 10;
        shake.Randomness = 90;
        // GameCamera sits on the rig and the Camera on its child. BuildHud later finds that child
        // with GetComponentInChildren<Camera>, because the rig itself has no Camera.
        var camera = rig.AddComponent<GameCamera>();
        camera.distance = 20;
        camera.height = 6;
        camera.heightOffset = 2;
        // The starting field of view of 60 lies midway between the minimum of 50 and the maximum
        // of 70.
        camera.FieldOfView = 60;
        camera.minimumFOV = 50;
        camera.maximumFOV = 70;
        camera.rotationDamping = 5;
        camera.RotationOffset = new Vector3(0.5f, 0, 0);
        camera.HitDistanceDamp = 5;
        camera.desiredRotXOffset = 2;
        camera.YawCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        camera.HoriontalSpeed = 5;
        camera.VerticalSpeed = 1;
        return camera;
    }

    // The HUD: the input, health and speed, radar, lock-on, special powers, boss and convoy bars, pickup message,
    // the fire, zoom and steering buttons, the touch panel, the sensitivity slider and the hitmarker.
    static void BuildHud(GameCamera camera)
    {
        var canvas = new GameObject("HUD", typeof(RectTransform), typeof(Canvas)).transform;

        // The InputManager sits on the HUD canvas, and the hold buttons below call its toggle
        // methods.
        var input = canvas.gameObject.AddComponent<InputManager>();
        var paddels = Ui("Paddels", canvas);
        Hold(paddels, "Throttle", input.ToggleThrottle);
        Hold(paddels, "Brake", input.ToggleBrake);
        Hold(paddels, "Left", input.ToggleLeft);
        Hold(paddels, "Right", input.ToggleRight);
        var joystick = Ui("Joystick", canvas);
        var wheel = Ui("Steering", joystick).gameObject.AddComponent<Slider>();
        // A Slider's range starts at 0 to 1. Setting minValue to -1 makes it -1 to 1, and its
        // default value of 0 lands in the middle.
        wheel.minValue = -1;
        wheel.onValueChanged.AddListener(input.OnSteeringInputChanged);
        Hold(joystick, "Throttle", input.ToggleThrottle);
        Hold(joystick, "Brake", input.ToggleBrake);
        // Both throttle panels are listed, because the paddles and the joystick each carry their
        // own Throttle and Brake buttons.
        input.ThrottleControls = new[] { paddels.gameObject, joystick.gameObject };
        input.TouchControlsScreen = Ui("TouchControls", canvas).gameObject;
        // The camera touch panel is a child of TouchControlsScreen, so it is shown and hidden
        // along with that screen.
        var touch = Ui("CameraTouchPanel", input.TouchControlsScreen.transform).gameObject.AddComponent<CameraTouchPanel>();
        touch.multiplier = 0.02f;
        touch.drag = 5;

        // The fire button gets its PointerDown and PointerUp entries on one shared EventTrigger,
        // because Pointer reuses a trigger it has already added.
        var fire = Ui("Fire", canvas).gameObject.AddComponent<TempFireButtonFix>();
        Pointer(fire.gameObject, EventTriggerType.PointerDown, fire.OnFireButtonDown);
        Pointer(fire.gameObject, EventTriggerType.PointerUp, fire.OnFireButtonUp);

        var zoom = camera.GetComponentInChildren<Camera>().gameObject.AddComponent<CameraZoom>();
        zoom.zoomtype = CameraZoom.ZoomType.MoveCamera;
        // The zoom lists are paired by position. The first step is zoom 8, height 4, FOV 50 and
        // yaw -15 to 15; the second is 14, 3, 40 and -10 to 10. Adding a step means adding to
        // every list.
        zoom.ZoomValue = new List<float> { 8, 14 };
        zoom.HeightValue = new List<float> { 4, 3 };
        zoom.FOVValue = new List<float> { 50, 40 };
        zoom.YawValue = new List<Vector2> { new Vector2(-15, 15), new Vector2(-10, 10) };
        zoom.xSensitivity = 2;
        zoom.ySensitivity = 0.5f;
        Ui("Zoom", canvas).gameObject.AddComponent<Button>().onClick.AddListener(() => zoom.Zoom());

        camera.sensitivitySlider = Ui("Sensitivity", canvas).gameObject.AddComponent<Slider>();
        camera.sensitivitySlider.minValue = 0.2f;
        camera.sensitivitySlider.maxValue = 2;
        // The value of 1 is set before the listener is added, so this starting value does not call
        // ChangeSensitivity.
        camera.sensitivitySlider.value = 1;
        camera.sensitivitySlider.onValueChanged.AddListener(camera.ChangeSensitivity);

        var status = Ui("Status", canvas).gameObject.AddComponent<Status>();
        status.HealthBar = HudImage("HealthBar", status.transform);
        status.speedBar = HudImage("SpeedBar", status.transform);
        status.SpeedText = Ui("SpeedText", status.transform).gameObject.AddComponent<Text>();

        // The map is 150 by 150 units, and the blips placed on it are children of this rect.
        var radar = Ui("Radar", canvas).gameObject.AddComponent<GameRadar>();
        radar.thisRadar = Ui("Map", radar.transform);
        radar.thisRadar.sizeDelta = new Vector2(150, 150);
        radar.Zoom = 2;
        // Each blip is made inactive by Blip, so the templates themselves do not show on the map.
        radar.EnemyPrefab = Blip("EnemyBlip", radar.thisRadar);
        radar.AllyPrefab = Blip("AllyBlip", radar.thisRadar);
        radar.DestinationPrefab = Blip("DestinationBlip", radar.thisRadar);
        radar.TargetSprite = Blip("TargetBlip", radar.thisRadar);

        // AimCrosshair and Center start at the same position.
        var aim = Ui("Targetting", canvas).gameObject.AddComponent<Targetting>();
        aim.AimCrosshair = Ui("AimCrosshair", aim.transform);
        aim.AimCrosshair.gameObject.AddComponent<Image>();
        aim.Center = Ui("Center", aim.transform);
        aim.AimCrosshair.position = aim.Center.position = new Vector3(640, 360, 0);
        aim.TargetHealth = Ui("TargetHealth", aim.transform);
        aim.HealthBar = HudImage("HealthBar", aim.TargetHealth);
        aim.Name = Ui("Name", aim.TargetHealth).gameObject.AddComponent<Text>();
        // Only units on the Enemy and Ally layers are taken as targets.
        aim.TargetLayer = LayerMask.GetMask("Enemy", "Ally");
        aim.targetHealthOffset = 30;
        // The camera is given the Targetting component built just above.
        camera.targetting = aim;

        var specials = Ui("SpecialPowers", canvas).gameObject.AddComponent<SpecialPowers>();
        // One button is made for each SpecialType value, in enum order, so a new enum value gets a
        // HUD button without changes here. Each button's Infinity marker starts hidden.
        foreach (SpecialType type in System.Enum.GetValues(typeof(SpecialType)))
        {
            var button = Ui(type.ToString(), specials.transform);
            var infinity = Ui("Infinity", button).gameObject;
            infinity.SetActive(false);
            specials.Specials.Add(new SpecialPowers.Power { Type = type, Button = button.gameObject.AddComponent<Button>(), Label = Ui("Label", button).gameObject.AddComponent<Text>(), Infinity = infinity });
        }

        var boss = Ui("BossSlider", canvas).gameObject.AddComponent<BossSliderUI>();
        // The boss bar's fill and name are children of HideObject, so hiding that one object hides
        // all of them.
        boss.HideObject = Ui("BossBar", boss.transform).gameObject;
        boss.BossSlider = HudImage("Fill", boss.HideObject.transform);
        boss.BossName = Ui("BossName", boss.HideObject.transform).gameObject.AddComponent<Text>();

        var convoy = Ui("Convoy", canvas).gameObject.AddComponent<ConvoyUI>();
        convoy.ConvoySliderObj = Ui("ConvoyBar", convoy.transform).gameObject;
        convoy.ConvoySlider = HudImage("Fill", convoy.ConvoySliderObj.transform);

        // The message Text is created directly under the canvas, not under the PickupMessage
        // object.
        Ui("PickupMessage", canvas).gameObject.AddComponent<PickupMessage>().Message = Ui("Message", canvas).gameObject.AddComponent<Text>();

        // Assigning a tag throws a UnityException unless "Hitmarker" is defined in the project's
        // tags.
        var hitmarker = Ui("Hitmarker", canvas).gameObject;
        hitmarker.tag = "Hitmarker";
        hitmarker.AddComponent<AudioSource>();
        hitmarker.AddComponent<Animator>();
    }

    // Mission 1: the mission (destroy both enemy ships), an enemy ship ahead and the boss, an ally, a destructible crate and two pickups;
    // far out, the fighting units: an enemy tank making for its fight position, one on its patrol route, a ground gun,
    // the ally convoy on its way to its waypoint and a bomber after it.
    static void BuildMission1()
    {
        // Everything under this inactive parent is inactive in the hierarchy, so the unit
        // templates never run. Place instantiates them at the scene root, where their own active
        // flag makes the copies active.
        var prefabs = new GameObject("Prefabs").transform;
        prefabs.gameObject.SetActive(false);
        // Place returns the clone, so the fight position is set on the unit in the scene and not
        // on the template.
        var invader = Place(EnemyPrefab<EnemyTankAI>(prefabs, "EnemyTank", TankType.German_PanzerIV, AIType.Invader), new Vector3(-300, 0, 900));
        invader.GetComponent<SetAI>().InvaderAttackPosition = new GameObject("FightPosition") { transform = { position = new Vector3(-100, 0, 500) } }.transform;
        // The patrol points are set on the template before Place, and Instantiate copies the
        // field, so the clone refers to the same two point objects.
        var patrol = EnemyPrefab<EnemyTankAI>(prefabs, "PatrolTank", TankType.German_PanzerIV, AIType.Patrol);
        patrol.GetComponent<SetAI>().PatrolWayPoints = new List<GameObject> { new GameObject("PatrolPoint1") { transform = { position = new Vector3(300, 0, 700) } }, new GameObject("PatrolPoint2") { transform = { position = new Vector3(100, 0, 600) } } };
        Place(patrol, new Vector3(300, 0, 900));
        Place(GroundGun(prefabs, "GroundGun", TankType.German_PanzerIV), new Vector3(400, 0, -400));
        var convoy = EnemyPrefab<AllyConvoy>(prefabs, "AllyConvoy", TankType.German_PanzerIV, AIType.Convoy);
        convoy.GetComponent<SetAI>().ConvoyWayPoint = new GameObject("ConvoyWayPoint") { transform = { position = new Vector3(-400, 0, 400) } };
        convoy.GetComponent<SetAI>().ConvoyIsAlone = true;
        // The variable now holds the placed clone facing heading 0, so the bomber below targets
        // the live convoy and not the inactive template.
        convoy = Place(convoy, new Vector3(-400, 0, -300), 0);
        // The bomber starts 40 up and 2500 south of the origin, facing north, and its behavior
        // tree variable "Target" is set to the convoy clone's transform.
        Place(Aircraft(prefabs, "Bomber"), new Vector3(-400, 40, -2500), 0).GetComponent<BehaviorDesigner.Runtime.BehaviorTree>().SetVariableValue("Target", convoy.transform);

        var first = Target<Enemy, EnemyHealth>("EnemyShip", "Enemy", TankType.German_PanzerIV, new Vector3(0, 0, 320));
        var second = Target<Enemy, EnemyHealth>("BossShip", "Enemy", TankType.German_Panther, new Vector3(120, 0, 340));
        // The boss alone is flagged IsBoss and given a start health of 300.
        second.IsBoss = true;
        second.GetComponent<Health>().StartHealth = 300;
        Target<AllyShip, AllyHealth>("AllyShip", "Ally", TankType.German_Panther, new Vector3(-40, 0, 60));

        // The crate's 4 by 4 by 4 box is on the Default layer, which meets PlayerFire in the
        // collision matrix.
        var crate = new GameObject("Crate");
        crate.transform.position = new Vector3(40, 0, 80);
        crate.AddComponent<BoxCollider>().size = new Vector3(4, 4, 4);
        var prop = crate.AddComponent<DestructiblePropHealth>();
        prop.StartHealth = 50;
        // Alive and Destroyed are separate children under the crate, with the smoke placed under
        // Destroyed.
        prop.PropAlive = Child("Alive", crate.transform);
        prop.PropDestroyed = Child("Destroyed", crate.transform);
        Child("Smoke", prop.PropDestroyed.transform).AddComponent<ParticleSystem>();

        // Adding an enum to a string calls its ToString, so PickupType.Cash + "Pickup" gives
        // "CashPickup".
        Object.Instantiate(MissionAsset(PickupType.Cash + "Pickup"), new Vector3(0, 0, 40), Quaternion.identity);
        Object.Instantiate(MissionAsset(PickupType.Torpedo + "Pickup"), new Vector3(0, 0, 60), Quaternion.identity);

        // Both ship targets are gathered in one MissionDestructibles, which the destroy condition
        // refers to.
        var targets = new GameObject("EnemyShips").AddComponent<MissionDestructibles>();
        targets.DestructibleItems = new[] { first.transform, second.transform };
        var mission = new GameObject("Mission").AddComponent<Mission>();
        // RequiredTargets is 2, the same as the number of items in the group, so both ships must
        // be destroyed.
        var destroy = new ObjectiveConditionData { ConditionType = ConditionType.DestroyTargets, Destructibles = new[] { targets }, RequiredTargets = 2 };
        mission.Objectives.Add(new MissionObjective { ObjectiveDescription = "Destroy the enemy ships", ObjectiveConditionData = new List<ObjectiveConditionData> { destroy } });
    }

    // A prefab instance the mission places, keeping the prefab's name, facing south or the given heading.
    static T Place<T>(T prefab, Vector3 at, float heading = 180) where T : Component
    {
        // No parent is passed, so the unit lands at the scene root even when its template sits
        // under the inactive Prefabs object. The heading turns it about the y axis, with a default
        // of 180.
        var unit = Object.Instantiate(prefab.gameObject, at, Quaternion.Euler(0, heading, 0));
        // Instantiate names a copy with a "(Clone)" suffix, so the template's name is put back.
        unit.name = prefab.name;
        return unit.GetComponent<T>();
    }

    // A ship the mission places: its vehicle, its health with the wreck's explosion and dissolve, and the "AI" child its guns listen to.
    static T Target<T, THealth>(string name, string layer, TankType type, Vector3 at) where T : Enemy where THealth : DestroyFxHealth
    {
        // The tag and the layer come from the same string, so "Enemy" and "Ally" must exist both
        // as tags and as layers.
        var go = new GameObject(name) { tag = layer, layer = LayerMask.NameToLayer(layer) };
        go.transform.position = at;
        // Every target starts turned 90 degrees about the y axis.
        go.transform.rotation = Quaternion.Euler(0, 90, 0);
        go.AddComponent<Rigidbody>().useGravity = false;
        go.AddComponent<VehicleController>();
        go.AddComponent<SetVehicleStats>();
        var health = go.AddComponent<THealth>();
        health.ExplosionParticlePrefab = MissionAsset("Explosion");
        health.ExplosionLayerMask = LayerMask.GetMask("Water");
        health.DestroyMaterial = new Material((Shader)null) { name = "Dissolve" };
        // The AI child is added before the ship component, which is added last of all.
        Child("AI", go.transform).AddComponent<BehaviorEventListener>();
        var ship = go.AddComponent<T>();
        ship.TankType = type;
        return ship;
    }

    // A HUD button held down and released: its EventTrigger calls the action with true, then false.
    static void Hold(Transform parent, string name, UnityAction<bool> action)
    {
        var button = Ui(name, parent).gameObject;
        // The Image gives the button a graphic for UI raycasts to hit, without which its
        // EventTrigger gets no pointer events.
        button.AddComponent<Image>();
        Pointer(button, EventTriggerType.PointerDown, () => action(true));
        Pointer(button, EventTriggerType.PointerUp, () => action(false));
    }

    static void Pointer(GameObject button, EventTriggerType type, UnityAction action)
    {
        // The button's existing EventTrigger is reused if it has one, so one object can carry
        // several entries, such as Down and Up.
        var trigger = button.GetComponent<EventTrigger>() ?? button.AddComponent<EventTrigger>();
        var entry = new EventTrigger.Entry { eventID = type };
        // The event data passed to the callback is discarded, and only the action is called.
        entry.callback.AddListener(data => action());
        trigger.triggers.Add(entry);
    }

    static Image HudImage(string name, Transform parent) { return Ui(name, parent).gameObject.AddComponent<Image>(); }

    // A radar blip template: the radar clones it for each unit it shows.
    static Image Blip(string name, Transform parent)
    {
        var image = HudImage(name, parent);
        // The template is made inactive, so the template itself never appears on the radar.
        image.gameObject.SetActive(false);
        return image;
    }
}
