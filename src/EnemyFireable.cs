/*
 * Enemy weapon that fires when its behavior tree raises an attack event and aims at the player
 * with a lead on harder difficulties. OnEnable finds the BehaviorEventListener and subscribes
 * FireCommand to it. It then raises the weapon's difficulty to at least the global setting. On
 * Hard and Veteran it also listens for player registration so it can cache the Player. A fire
 * command at the player aims at its projected position when one exists, and any other fire command
 * at the target itself.
 * Projectiles come from the shared spawn event and are moved to the EnemyFire layer. The remaining
 * methods apply aiming, rotation and line-of-fire checks to every gun.
 */
using UnityEngine;

public partial class EnemyFireable : Fireable
{
    public BehaviorEventListener BehaviorAgent;
    [SerializeField] private DifficultyType difficulty;
    private Player player;
    private float projectTime;
    private Vector3 projectedPosition;

    public EnemyFireable()
    {
        // projectedPosition starts at zero, which FireCommand treats as no prediction yet and
        // falls back to the target's position.
        projectTime = -10;
        projectedPosition = Vector3.zero;
    }

    private void OnEnable()
    {
        if (!BehaviorAgent) BehaviorAgent = GetComponentInChildren<BehaviorEventListener>();

        if (BehaviorAgent != null)
            BehaviorAgent.OnShipAttack += FireCommand;
        else
            Debug.LogError("Behaviour agent cannot be found!");

        var diff = (DifficultyType) LoadInScenes.Instance.Difficulty;

        // Difficulty only ever rises here: a weapon set to Veteran stays Veteran even if the
        // global setting is Easy.
        if (diff > difficulty) difficulty = diff;

        switch (difficulty)
        {
            case DifficultyType.Hard:
            case DifficultyType.Veteran:
                EventManager.OnRegisterPlayer += EventManager_OnRegisterPlayer;
                break;
        }
    }

    /// <summary>
    /// The unsubscribe mirrors the subscribe switch in OnEnable, so difficulty should stay the same
    /// while the component is enabled.
    /// </summary>
    private void OnDisable()
    {
        BehaviorAgent.OnShipAttack -= FireCommand;

        switch (difficulty)
        {
            case DifficultyType.Hard:
            case DifficultyType.Veteran:
                EventManager.OnRegisterPlayer -= EventManager_OnRegisterPlayer;
                break;
        }
    }

    public void SetDifficulty(DifficultyType type)
    {
        difficulty = type;
    }

    protected override void Start()
    {
        base.Start();
    }

    private void EventManager_OnRegisterPlayer(Transform item)
    {
        player = item.GetComponent<Player>();
    }

    protected override GameObject SpawnProjectile()
    {
        var projectile = EventManager.RequestSpawnProjectile(shell);
        SetLayer(projectile);

        return projectile;
    }

    protected override void SetLayer(GameObject go)
    {
        WelbeVel.Utility.UtilityFunctions.SetLayerRecursively(go, LayerMask.NameToLayer("EnemyFire"), -1);
    }

    private void FireCommand(Transform target)
    {
        // GetProjectedPosition runs only for targets tagged Player, and it refreshes
        // projectedPosition as it runs.
        var aimPoint = !target.CompareTag("Player") ? target.position : GetProjectedPosition(difficulty);

        // The fire position is this aim point when it is non-zero, and otherwise the target's
        // current position.
        OnFireCommand(aimPoint == Vector3.zero ? target.position : aimPoint);
    }

    private Vector3 GetProjectedPosition(DifficultyType type)
    {
        // On Easy the stored position is returned unchanged, so it stays zero and enemies aim
        // straight at the target; the stored value is also returned while Time.time is below
        // projectTime + 1.
        if (type == DifficultyType.Easy || projectTime + 1 > Time.time)
            return projectedPosition;

        // If no player was cached through registration, the first object tagged Player is looked
        // up.
        if (player == null)
            player = GameObject.FindGameObjectWithTag("Player")
                .GetComponent<Player>();

        if (player == null)
            return projectedPosition;

        var dir = player.transform.forward;
        var speed = player.Controller.speed;

        var distance = Vector3.Distance(player.transform.position, transform.position);
        var projectileSpeed = 150;
        var time = distance / projectileSpeed;

        // The lead uses a fixed projectile speed of 150 and a 1.5 multiplier: a player 300 away
        // moving at 10 gives a 2 second flight, so the aim point sits 30 units ahead along the
        // player's forward.
        projectedPosition = player.transform.position + speed * time * 1.5f * dir;

        return projectedPosition;
    }

    protected override void OnFireCommand(Vector3 targetPosition, Transform target = null, bool noSpread = false)
    {
        // Only the position is passed on, so the base call runs with no target and with the
        // default spread.
        base.OnFireCommand(targetPosition);


        // After firing, every gun is turned to the yaw that faces the target position, ignoring
        // pitch.
        var dirFace = Quaternion.LookRotation(targetPosition - transform.position).eulerAngles.y;

        for (var i = 0; i < Guns.Count; i++) Guns[i].Rotate(dirFace);
    }

    /// <summary>
    ///     Aims each guns at enemy target
    /// </summary>
    public bool LockOnTarget(Transform target)
    {
        // Every gun is asked even after one fails, so all guns still aim; the result is true only
        // if all of them lock on.
        var returnValue = true;

        for (var i = 0; i < Guns.Count; i++)
            if (!Guns[i].LockOnTarget(target))
                returnValue = false;

        return returnValue;
    }

    public bool SetGunRotation(Quaternion rotation, bool localRotation = false)
    {
        // As with locking on, every gun is rotated, and the result is true only when each rotation
        // succeeds.
        var returnValue = true;

        for (var i = 0; i < Guns.Count; i++)
        {
            if (!Guns[i].Rotate(rotation, localRotation))
                returnValue = false;
        }

        return returnValue;
    }


    public bool CanHitTarget(Transform target, LayerMask layerMask)
    {
        // True only when every gun reports that it can hit the target through the given layers.
        var returnValue = true;

        for (var i = 0; i < Guns.Count; i++)
            if (!Guns[i].CanHitTarget(target, layerMask))
                returnValue = false;

        return returnValue;
    }
}
