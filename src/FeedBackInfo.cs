using System;
using UnityEngine;

/// <summary>
/// Describes one burst of currency icons flying to the HUD: its currency, amount, start, speed, curve and spawn limits,
/// set with chained setters, plus callbacks for each icon's deploy, travel and arrival.
/// </summary>
public class FeedBackInfo
{
    public enum FeedBackType { None, Gold, Cash }

    public FeedBackType Type { get; private set; }
    public Vector3 StartPosition { get; private set; }
    public int Speed { get; private set; }
    public ulong Amount { get; private set; }
    public bool Curved { get; private set; }
    public bool CurveLeft { get; private set; }
    public int CurveOffsetX { get; private set; }
    public int CurveOffsetY { get; private set; }
    public float Spread { get; private set; }
    public bool LimitFeedback { get; private set; }
    public int LimitAmount { get; private set; }
    public float TimeBetweenDeploy { get; private set; }
    public Action OnDeploy { get; private set; }
    public Action<GameObject> OnTravel { get; private set; }
    public Action<FeedBackObject> OnArrive { get; private set; }

    public FeedBackInfo setType(FeedBackType value) { Type = value; return this; }
    public FeedBackInfo setStartPosition(Vector3 value) { StartPosition = value; return this; }
    public FeedBackInfo setSpeed(int value) { Speed = value; return this; }
    public FeedBackInfo setAmount(ulong value) { Amount = value; return this; }
    public FeedBackInfo setCurveLeft() { Curved = true; CurveLeft = true; return this; }
    public FeedBackInfo setCurveOffsetX(int value) { CurveOffsetX = value; return this; }
    public FeedBackInfo setCurveOffsetY(int value) { CurveOffsetY = value; return this; }
    public FeedBackInfo setSpread(float value) { Spread = value; return this; }
    public FeedBackInfo setLimitFeedback(bool value) { LimitFeedback = value; return this; }
    public FeedBackInfo setLimitAmount(int value) { LimitAmount = value; return this; }
    public FeedBackInfo setTimeBetweenDeploy(float value) { TimeBetweenDeploy = value; return this; }
}
