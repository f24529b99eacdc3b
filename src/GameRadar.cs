/*
 * Drives the base radar from global EventManager events instead of scanning the scene. Register
 * events add a blip built from the matching prefab image, and kill or unregister events remove the
 * blip for that transform. Player registration stores the player and calls Initialize, which lets
 * the base FixedUpdate start drawing. Rotation comes from the last camera yaw event rather than
 * the player's heading. Handlers are attached in OnEnable and detached in OnDisable, so events
 * raised while disabled are lost and those blips never appear.
 */
using UnityEngine;

public partial class GameRadar : Radar
{
    public UnityEngine.UI.Image EnemyPrefab;
    public UnityEngine.UI.Image AllyPrefab;
    public UnityEngine.UI.Image DestinationPrefab;
    /// <summary>
    /// TargetSprite supplies both the sprite and, through its RectTransform, the size used when an
    /// existing blip is promoted to a target.
    /// </summary>
    public UnityEngine.UI.Image TargetSprite;

    private RectTransform target;
    private float yaw;

    void OnEnable()
    {
        EventManager.OnRegisterPlayer += EventManager_OnRegisterPlayer;
        EventManager.OnRegisterEnemy += EventManager_OnRegisterEnemy;
        EventManager.OnRegisterAlly += EventManager_OnRegisterAlly;
        EventManager.OnRegisterTargetEnemy += EventManager_OnRegisterTargetEnemy;
        EventManager.OnAllyKilled += EventManager_OnAllyKilled;
        EventManager.OnEnemyKilled += EventManager_OnEnemyKilled;
        EventManager.OnRegisterDestination += EventManager_OnRegisterDestination;
        EventManager.OnUnregisterDestination += EventManager_OnUnregisterDestination;
        EventManager.OnCameraYawChanged += EventManager_OnCameraYawChanged;

        // Cached because the target-enemy handler copies its sizeDelta; TargetSprite must be
        // assigned before the component is enabled or this call throws.
        target = TargetSprite.GetComponent<RectTransform>();
    }

    void OnDisable()
    {
        EventManager.OnRegisterPlayer -= EventManager_OnRegisterPlayer;
        EventManager.OnRegisterEnemy -= EventManager_OnRegisterEnemy;
        EventManager.OnRegisterAlly -= EventManager_OnRegisterAlly;
        EventManager.OnRegisterTargetEnemy -= EventManager_OnRegisterTargetEnemy;
        EventManager.OnAllyKilled -= EventManager_OnAllyKilled;
        EventManager.OnEnemyKilled -= EventManager_OnEnemyKilled;
        EventManager.OnRegisterDestination -= EventManager_OnRegisterDestination;
        EventManager.OnUnregisterDestination -= EventManager_OnUnregisterDestination;
        EventManager.OnCameraYawChanged -= EventManager_OnCameraYawChanged;
    }

    private void EventManager_OnRegisterTargetEnemy(Transform item)
    {
        // An enemy already on the radar is restyled in place so it doesn't get a second blip;
        // otherwise a new blip is instantiated from TargetSprite itself.
        Blip blip = Blips.Find(x => x.target == item);
        if (blip != null)
        {
            blip.image.sprite = TargetSprite.sprite;
            blip.image.GetComponent<RectTransform>().sizeDelta = target.sizeDelta;
        }
        else SetEntitiy(item, TargetSprite);
    }
    private void EventManager_OnRegisterAlly(Transform item)
    {
        SetEntitiy(item, AllyPrefab);
    }
    private void EventManager_OnAllyKilled(Transform item)
    {
        RemoveEntity(item);
    }
    private void EventManager_OnRegisterDestination(Transform item)
    {
        SetEntitiy(item, DestinationPrefab);
    }
    private void EventManager_OnUnregisterDestination(Transform item)
    {
        RemoveEntity(item);
    }
    private void EventManager_OnRegisterPlayer(Transform item)
    {
        player = item;
        // Initialize recomputes Radius from the radar's current width every time a player
        // registers.
        Initialize();
    }
    private void EventManager_OnRegisterEnemy(Transform item)
    {
        SetEntitiy(item, EnemyPrefab);
    }
    private void EventManager_OnEnemyKilled(Transform item)
    {
        RemoveEntity(item);
    }

    private void EventManager_OnCameraYawChanged(float item)
    {
        // GetPlayerRotation returns this value, and UpdateRadar applies it as the radar's z
        // rotation on each FixedUpdate.
        yaw = item;
    }

    protected override float GetPlayerRotation()
    {
        return yaw;
    }
}
