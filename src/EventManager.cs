/*
 * Acts as a static publish-subscribe hub. Components attach handlers to the public static events
 * with += and -=. Code that has something to announce calls the matching static method, which
 * invokes the attached handlers only when at least one exists. Nothing is stored here beyond the
 * handler lists, so registrations and notifications are simply forwarded to whoever listens.
 * Request methods return a handler's value, or a fixed fallback when none is attached, while
 * methods taking an Action pass that callback to handlers that reply through it. Because the
 * events are static, handlers stay attached until removed with -=.
 */
using System;
using UnityEngine;

/// <summary>
/// All members are static, so an instance would carry no state; callers go through the type name
/// directly.
/// </summary>
public class EventManager
{
    #region Delegates
    /// <summary>
    /// Signature for notifications that carry no data, such as FireInput or PlayerKilled.
    /// </summary>
    public delegate void Event();
    public delegate void GenericDelegate<T>(T item);
    /// <summary>
    /// ReturnDelegate comes in two arities. This one takes and returns the same type, as
    /// RequestSpawnProjectile hands over a GameObject and gets a GameObject back. The form below
    /// returns T from an argument of type Y, as RequestSpecialDamage maps a SpecialType to a float.
    /// </summary>
    public delegate T ReturnDelegate<T>(T item);
    public delegate T ReturnDelegate<T,Y>(Y item);
    public delegate void GenericDoubleDelegate<T,Y>(T item1, Y item2);
    /// <summary>
    /// Takes nothing and returns T; used for queries such as RequestPlayer and RequestDifficulty.
    /// </summary>
    public delegate T GenericReturn<T>();
    public delegate void GenericTripleDelegate<T,Y,Z>(T item1, Y item2, Z item3);
    #endregion

    #region Input
    /// <summary>
    /// Declared with the event keyword, so outside classes can only add or remove handlers. Raising
    /// goes through the static methods further down, such as UpdateSteeringInput for this one.
    /// </summary>
    public static event GenericDelegate<float> OnSteeringInputChanged;
    public static event GenericDelegate<float> OnThrottleInputChanged;
    public static event GenericDelegate<float> OnBrakeInputChanged;
    public static event Event OnFireInput;

    public static event Event OnZoomInput;

    public static event GenericDelegate<float> OnXAccelerationSet;
    public static event GenericDelegate<float> OnYAccelerationSet;
    public static event GenericDelegate<float> OnXAccelerationChanged;
    public static event GenericDelegate<float> OnYAccelerationChanged;

    #endregion

    #region Targeting

    public static event GenericDelegate<Transform> OnRegisterPlayer;
    /// <summary>
    /// Queried rather than notified: RequestPlayer returns what the handler returns. With several
    /// handlers attached, C# runs them all and the call yields only the last handler's return
    /// value.
    /// </summary>
    public static event GenericReturn<Transform> OnRequestPlayer;

    public static event GenericDelegate<Transform> OnRegisterEnemy;
    public static event ReturnDelegate<Transform> OnRequestRandomEnemy;
    public static event GenericDelegate<Transform> OnRegisterTargetEnemy;
    public static event GenericDelegate<Transform> OnRegisterAlly;
    public static event GenericDelegate<Transform> OnRegisterNavAgent;
    public static event GenericDoubleDelegate<Transform, float> OnRegisterShipSize;
    /// <summary>
    /// Events carrying an Action reverse the flow. The handler receives the caller's callback and
    /// answers by invoking it, and nothing here forces it to reply.
    /// </summary>
    public static event GenericDelegate<Action<Vector2>> OnRequestTargettingLocation;

    public static event GenericDelegate<Transform> OnTargetChanged;
    public static event GenericDelegate<Transform> OnTargetLocked;

    public static event GenericDelegate<bool> OnToggleTargeting;
    public static event GenericDelegate<Action<Transform>> OnRequestTarget;


    public static event GenericDelegate<float> OnGunsFired;

    public static event GenericDelegate<float> OnCameraYawChanged;
    public static event GenericDelegate<float> OnCameraPitchChanged;
    public static event GenericDelegate<Vector2> OnAimPositionChanged;

    public static event ReturnDelegate<GameObject> OnRequestSpawnProjectile;
    public static event GenericDelegate<GameObject> OnDespawnProjectile;
  
    #endregion

    #region Objectives
    /// <summary>
    /// Carries the total time limit, the time left and a description, in the same order as
    /// SetObjectiveTimeLimit's parameters.
    /// </summary>
    public static event GenericTripleDelegate<float, float, string> OnSetObjectiveTimeLimit;
    public static event Event OnHideObjectiveTimeLimit;
    #endregion


    #region Player

    public static event GenericDelegate<float> OnPlayerHealthChanged;
    public static event GenericDelegate<float> OnPlayerSpeedChanged;
    public static event GenericDelegate<Vector3> OnDropPickup;
    public static event GenericDoubleDelegate<PickupType, float> OnPickup;
    public static event GenericDelegate<Action<SpecialType, int>> OnRequestSpecialAmount;
    public static event GenericDoubleDelegate<SpecialType, int> OnSpecialClick;
    public static event GenericDoubleDelegate<SpecialType, int> OnSpecialUsed;
    public static event ReturnDelegate<float, SpecialType> OnRequestSpecialDamage;
    public static event ReturnDelegate<GameObject> OnRequestEnemy;
    public static event GenericDelegate<Transform> OnShipRecycle;

    #endregion

    #region Kills

    public static event Event OnPlayerKilled;
    public static event GenericDelegate<Transform> OnEnemyKilled;
    public static event GenericDelegate<Transform> OnAllyKilled;
    public static event GenericDelegate<Transform> OnAgentKilled;
    public static event GenericDelegate<Transform> OnRegisterDestination;
    public static event GenericDelegate<Transform> OnUnregisterDestination;

    #endregion

    #region Waves

    public static event GenericDelegate<int> OnWaveStart;
    public static event GenericDelegate<int> OnWaveClear;
    public static event GenericDelegate<int> OnWaveFailed;
    public static event Event OnWaveClearAnimationFinished;
    public static event Event OnWaveFailAnimationFinished;
    public static event Event OnEmergencyRepairShip;
    public static event Event OnRestartEndless;

    public static event Event OnMissionComplete;
    public static event Event OnMissionFail;
    public static event GenericDelegate<int> OnSetCampaign;
    public static event GenericDelegate<int> OnSetMission;
    public static event GenericDelegate<int> OnSetSpecialMission;
    public static event GenericDelegate<BehaviorDesigner.Runtime.SharedInt> OnSetDifficulty;
    public static event GenericReturn<float> OnRequestDifficulty;
    public static event Event OnLoadNextMission;
    public static event Event OnRestartMission;
    public static event Event OnLoadMenu;
    public static event Event OnDifficultyCompleted;
    public static event Event OnShowWinScreen;
    public static event Event OnShowFailScreen;

    #endregion

    #region Faction

    public static event GenericDelegate<int> OnFactionChanged;

    #endregion

    #region Controls

    /// <summary>
    /// Same callback shape as the targeting requests, with the current setup returned as an int
    /// through the Action; answered by GetCameraControl's listener.
    /// </summary>
    public static event GenericDelegate<Action<int>> OnRequestRotateControlSetup;
    public static event GenericDelegate<int> OnRotateControlSetupChanged;

    public static event GenericDelegate<Action<int>> OnMovementControlSetup;
    public static event GenericDelegate<int> OnMovementSetupChanged;


    #endregion


    #region Functions

 

    #region Input

    /// <summary>
    /// Each raiser follows one shape: test the event for null, which is how C# represents an event
    /// with no handlers, then invoke it. Invoking runs the handlers in subscription order on the
    /// calling thread. An exception from one handler stops the rest and propagates to the caller.
    /// </summary>
    public static void UpdateSteeringInput(float input)
    {
        if(OnSteeringInputChanged != null)
            OnSteeringInputChanged(input);
    }
    public static void UpdateThrottleInput(float input)
    {
        if(OnThrottleInputChanged != null)
            OnThrottleInputChanged(input);
    }
    public static void UpdateBrakeInput(float input)
    {
        if(OnBrakeInputChanged != null)
            OnBrakeInputChanged(input);
    }
    public static void FireInput()
    {
        if(OnFireInput != null)
            OnFireInput();
    }

    /// <summary>
    /// SetXAcceleration and UpdateXAcceleration raise separate events, OnXAccelerationSet and
    /// OnXAccelerationChanged, so a listener on one never hears calls to the other; the same split
    /// holds for the Y axis.
    /// </summary>
    public static void SetXAcceleration(float input)
    {
        if(OnXAccelerationSet != null)
            OnXAccelerationSet(input);
    }

    public static void SetYAcceleration(float input)
    {
        if(OnYAccelerationSet != null)
            OnYAccelerationSet(input);
    }

    public static void UpdateXAcceleration(float input)
    {
        if(OnXAccelerationChanged != null)
            OnXAccelerationChanged(input);
    }

    public static void UpdateYAcceleration(float input)
    {
        if(OnYAccelerationChanged != null)
            OnYAccelerationChanged(input);
    }
    #endregion

    #region Targeting
    /// <summary>
    /// Registration methods keep no list of their own; they only pass the Transform to listeners,
    /// so a registration made while nothing is subscribed is lost.
    /// </summary>
    public static void RegisterPlayer(Transform tr)
    {
        if(OnRegisterPlayer != null)
            OnRegisterPlayer(tr);
    }

    /// <summary>
    /// Returns null when no handler is attached, so callers must handle a missing player; with a
    /// handler attached, its return value is passed through unchanged.
    /// </summary>
    public static Transform RequestPlayer()
    {
        if(OnRequestPlayer != null)
            return OnRequestPlayer();
        return null;
    }

    public static void RegisterEnemy(Transform tr)
    {
        if(OnRegisterEnemy != null)
            OnRegisterEnemy(tr);
    }

    /// <summary>
    /// The Transform passed in goes to the handler as its argument, and the handler's returned
    /// Transform comes back; with no handler the result is null.
    /// </summary>
    public static Transform RequestRandomEnemy(Transform tr)
    {
        if(OnRequestRandomEnemy != null)
            return OnRequestRandomEnemy(tr);
        return null;
    }

    public static void RegisterTargetEnemy(Transform tr)
    {
        if(OnRegisterTargetEnemy != null)
            OnRegisterTargetEnemy(tr);
    }

    public static void RegisterAlly(Transform tr)
    {
        if(OnRegisterAlly != null)
            OnRegisterAlly(tr);
    }

    public static void RegisterNavAgent(Transform tr)
    {
        if(OnRegisterNavAgent != null)
            OnRegisterNavAgent(tr);
    }

    /// <summary>
    /// Raises an event declared in the Kills region; UnregisterDestination below raises its
    /// counterpart with the same Transform argument type.
    /// </summary>
    public static void RegisterDestination(Transform tr)
    {
        if(OnRegisterDestination != null)
            OnRegisterDestination(tr);
    }

    public static void UnregisterDestination(Transform tr)
    {
        if(OnUnregisterDestination != null)
            OnUnregisterDestination(tr);
    }

    public static void RegisterShipSize(Transform tr, float size)
    {
        if(OnRegisterShipSize != null)
            OnRegisterShipSize(tr, size);
    }

    /// <summary>
    /// Hands the callback to the listener, which reports a Vector2 by invoking it; with no listener
    /// the callback is never called, so the caller receives no position.
    /// </summary>
    public static void RequestTargettingPosition(Action<Vector2> callback)
    {
        if(OnRequestTargettingLocation != null)
            OnRequestTargettingLocation(callback);
    }

    public static void TargetChanged(Transform target)
    {
        if(OnTargetChanged != null)
            OnTargetChanged(target);
    }

    public static void TargetLocked(Transform target)
    {
        if(OnTargetLocked != null)
            OnTargetLocked(target);
    }

    public static void ToggleTargeting(bool _toggle)
    {
        if(OnToggleTargeting != null)
            OnToggleTargeting(_toggle);
    }

    /// <summary>
    /// Same callback pattern as RequestTargettingPosition, but answered with a Transform; no
    /// listener means no answer.
    /// </summary>
    public static void RequestTarget(Action<Transform> callback)
    {
        if(OnRequestTarget != null)
            OnRequestTarget(callback);
    }

    public static void GunsFired(float intensity)
    {
        if(OnGunsFired != null)
            OnGunsFired(intensity);
    }

    public static void CameraYawChanged(float yaw)
    {
        if(OnCameraYawChanged != null)
            OnCameraYawChanged(yaw);
    }

    public static void CameraPitchChanged(float pitch)
    {
        if(OnCameraPitchChanged != null)
            OnCameraPitchChanged(pitch);
    }

    public static void AimPositionChanged(Vector2 pos)
    {
        if(OnAimPositionChanged != null)
            OnAimPositionChanged(pos);
    }

    /// <summary>
    /// With several handlers, each one runs with the same projectile argument and only the last
    /// one's returned object reaches the caller; with none the result is null.
    /// </summary>
    public static GameObject RequestSpawnProjectile(GameObject projectile){
        if (OnRequestSpawnProjectile != null)
            return OnRequestSpawnProjectile(projectile);
        return null;
    }
    
    public static void DespawnProjectile(GameObject projectile){
        if (OnDespawnProjectile != null)
            OnDespawnProjectile(projectile);
    }
    
    #endregion

    #region Objectives

    public static void SetObjectiveTimeLimit(float timeLimit, float remainingTime, string objectiveDescription)
    {
        if(OnSetObjectiveTimeLimit != null)
            OnSetObjectiveTimeLimit(timeLimit, remainingTime, objectiveDescription);
    }

    public static void HideObjectiveTimeLimit()
    {
        if (OnHideObjectiveTimeLimit != null)
            OnHideObjectiveTimeLimit();
    }

    public static void MissionComplete()
    {
        if (OnMissionComplete != null)
            OnMissionComplete();
    }

    public static void MissionFail()
    {
        if (OnMissionFail != null)
            OnMissionFail();
    }

    /// <summary>
    /// Raises OnSetCampaign, while callers must use the method name as spelled here, SetCampain.
    /// </summary>
    public static void SetCampain(int value)
    {
        if (OnSetCampaign != null)
            OnSetCampaign(value);
    }

    public static void SetSpecialMission(int value)
    {
        if (OnSetSpecialMission != null)
            OnSetSpecialMission(value);
    }

    public static void SetMission(int value)
    {
        if (OnSetMission != null)
            OnSetMission(value);
    }

    /// <summary>
    /// The int reaches listeners through the implicit conversion to SharedInt that
    /// OnSetDifficulty's signature requires, so SetDifficulty(2) gives them a SharedInt built from
    /// 2.
    /// </summary>
    public static void SetDifficulty(int value)
    {
        if (OnSetDifficulty != null)
            OnSetDifficulty(value);
    }

    /// <summary>
    /// Returns the last handler's float, or 1 when nothing is attached; a caller multiplying a
    /// value by the result then gets that value back unchanged.
    /// </summary>
    public static float RequestDifficulty()
    {
        if (OnRequestDifficulty != null)
            return OnRequestDifficulty();

        return 1;
    }

    public static void LoadNextMission()
    {
        if (OnLoadNextMission != null)
            OnLoadNextMission();
    }

    public static void RestartMission()
    {
        if (OnRestartMission != null)
            OnRestartMission();
    }

    public static void LoadMenu()
    {
        if (OnLoadMenu != null)
            OnLoadMenu();
    }

    public static void DifficultyCompleted()
    {
        if (OnDifficultyCompleted != null)
            OnDifficultyCompleted();
    }

    public static void ShowWinScreen()
    {
        if (OnShowWinScreen != null)
            OnShowWinScreen();
    }

    public static void ShowFailScreen()
    {
        if (OnShowFailScreen != null)
            OnShowFailScreen();
    }

    #endregion

    #region Faction

    public static void FactionChanged(int index)
    {
        if (OnFactionChanged != null)
            OnFactionChanged(index);
    }

    #endregion

    #region Player

    public static void PlayerHealthChanged(float amount)
    {
        if (OnPlayerHealthChanged != null)
            OnPlayerHealthChanged(amount);
    }

    public static void PlayerSpeedChanged(float amount)
    {
        if (OnPlayerSpeedChanged != null)
            OnPlayerSpeedChanged(amount);
    }

    public static void DropPickup(Vector3 position)
    {
        if (OnDropPickup != null)
            OnDropPickup(position);
    }

    /// <summary>
    /// Forwards a PickupType and its float value together in one call, so listeners receive both at
    /// once.
    /// </summary>
    public static void Pickup(PickupType type, float value)
    {
        if (OnPickup != null)
            OnPickup(type, value);
    }

    /// <summary>
    /// The listener answers by invoking the Action with a SpecialType and an int; with no listener
    /// the Action never runs.
    /// </summary>
    public static void RequestSpecialAmount(Action<SpecialType, int> action)
    {
        if (OnRequestSpecialAmount != null)
            OnRequestSpecialAmount(action);
    }

    public static void SpecialClicked(SpecialType type, int amount)
    {
        if (OnSpecialClick != null)
            OnSpecialClick(type, amount);
    }

    public static void SpecialUsed(SpecialType type, int amount)
    {
        if (OnSpecialUsed != null)
            OnSpecialUsed(type, amount);
    }

    /// <summary>
    /// Returns 0 when nobody answers, so a caller computing damage for any SpecialType then gets
    /// zero.
    /// </summary>
    public static float RequestSpecialDamage(SpecialType type)
    {
        if (OnRequestSpecialDamage != null)
            return OnRequestSpecialDamage(type);

        return 0;
    }

    /// <summary>
    /// Same pass-through shape as RequestSpawnProjectile: the given GameObject goes to the handler,
    /// and the handler's returned GameObject comes back, or null when none is attached.
    /// </summary>
    public static GameObject RequestEnemy(GameObject enemy)
    {
        if (OnRequestEnemy != null)
            return OnRequestEnemy(enemy);

        return null;
    }

    public static void ShipRecycle(Transform ship)
    {
        if (OnShipRecycle != null)
            OnShipRecycle(ship);
    }

    #endregion

    #region Kills

    public static void PlayerKilled()
    {
        if (OnPlayerKilled != null)
            OnPlayerKilled();
    }

    public static void EnemyKilled(Transform tr)
    {
        if (OnEnemyKilled != null)
            OnEnemyKilled(tr);
    }

    public static void AllyKilled(Transform tr)
    {
        if (OnAllyKilled != null)
            OnAllyKilled(tr);
    }

    public static void AgentKilled(Transform tr)
    {
        if (OnAgentKilled != null)
            OnAgentKilled(tr);
    }

    #endregion

    #region Waves

    /// <summary>
    /// Wave events carry the wave index as an int. WaveClear and WaveFailed forward whatever index
    /// their caller passes, with no check here that it matches the last WaveStart.
    /// </summary>
    public static void WaveStart(int index)
    {
        if (OnWaveStart != null)
            OnWaveStart(index);
    }


    public static void WaveClear(int index)
    {
        if (OnWaveClear != null)
            OnWaveClear(index);
    }

    public static void WaveFailed(int index)
    {
        if (OnWaveFailed != null)
            OnWaveFailed(index);
    }

    public static void WaveClearAnimationFinished()
    {
        if (OnWaveClearAnimationFinished != null)
            OnWaveClearAnimationFinished();
    }

    public static void WaveFailAnimationFinished()
    {
        if (OnWaveFailAnimationFinished != null)
            OnWaveFailAnimationFinished();
    }

    public static void EmergencyRepairShip()
    {
        if (OnEmergencyRepairShip != null)
            OnEmergencyRepairShip();
    }

    public static void RestartEndless()
    {
        if (OnRestartEndless != null)
            OnRestartEndless();
    }

    #endregion

    #region Controls

   

    /// <summary>
    /// Has no fallback: with no listener for OnRequestRotateControlSetup the callback is never
    /// invoked.
    /// </summary>
    public static void GetCameraControl(Action<int> callback)
    {
        if (OnRequestRotateControlSetup != null)
            OnRequestRotateControlSetup(callback);
    }

    public static void SetCameraControl(int controls)
    {
        if (OnRotateControlSetupChanged != null)
            OnRotateControlSetupChanged(controls);
    }

    /// <summary>
    /// Always replies. Either the listener receives the callback, or, when none is attached, the
    /// callback runs at once with 1. For example, with nothing subscribed, GetMovementControl(c
    /// =&gt; mode = c) sets mode to 1 before returning.
    /// </summary>
    public static void GetMovementControl(Action<int> callback)
    {
        if (OnMovementControlSetup != null)
            OnMovementControlSetup(callback);
        else
            callback(1);
    }

    /// <summary>
    /// Raises OnMovementSetupChanged, while GetMovementControl queries the separate
    /// OnMovementControlSetup event, so a new setting passed here changes what that query returns
    /// only if a listener links the two.
    /// </summary>
    public static void SetMovementControl(int controls)
    {
        if (OnMovementSetupChanged != null)
            OnMovementSetupChanged(controls);
    }





    #endregion

    #endregion
}
