/*
 * Serializable objective condition kinds; Unity stores them as numbers, so reordering changes
 * saved data.
 */
using System;

[Serializable]
public enum ConditionType
{
    DestroyTargets = 0,
    ReachDestination,
    ProtectTargets,
    TimeLimit,
    SubscribeToGlobal,
    EnableGameObjects
}
