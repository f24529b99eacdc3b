/*
 * Holds the mission-wide conditions that individual objectives can subscribe to. Begin only
 * constructs one condition per data entry; it neither attaches handlers nor starts them.
 * MissionObjective.Begin starts each one when a SubscribeToGlobal entry first refers to it, and
 * wraps it in a GlobalCondition.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GlobalMissionObjective : MissionObjective
{
    public GlobalMissionObjective(List<ObjectiveConditionData> _globalConditions)
    {
        ObjectiveConditionData = _globalConditions;
    }

    /// <summary>
    /// Unlike MissionObjective.Begin, RequiredTargets is not scaled by difficulty.
    /// </summary>
    public void Begin()
    {
        objectiveConditions = new ObjectiveCondition[ObjectiveConditionData.Count];

        for (int currentCondition = 0; currentCondition < ObjectiveConditionData.Count; ++currentCondition)
        {
            // SubscribeToGlobal has no case here, so such an entry leaves its slot null.
            switch (ObjectiveConditionData[currentCondition].ConditionType)
            {
                case ConditionType.DestroyTargets:
                    objectiveConditions[currentCondition] = new DestroyTargetsCondition(
						ObjectiveConditionData[currentCondition].Destructibles,
						ObjectiveConditionData[currentCondition].RequiredTargets,
						ObjectiveConditionData[currentCondition].UseSeperateRequiredTargets,
						ObjectiveConditionData[currentCondition].GroupRequiredTargets);
                    break;
                case ConditionType.ReachDestination:
                    objectiveConditions[currentCondition] = new ReachDestinationCondition(ObjectiveConditionData[currentCondition].Destination);
                    break;
                case ConditionType.ProtectTargets:
                    objectiveConditions[currentCondition] = new ProtectTargetsCondition(
						ObjectiveConditionData[currentCondition].Destructibles,
						ObjectiveConditionData[currentCondition].RequiredTargets);
                    break;
                case ConditionType.TimeLimit:
                    objectiveConditions[currentCondition] = new TimeLimitCondition(ObjectiveConditionData[currentCondition].TimeLimit, ObjectiveConditionData[currentCondition].SuccessOnZero);
                    break;
                case ConditionType.EnableGameObjects:
                    objectiveConditions[currentCondition] = new EnableGameObjectsCondition(
                        ObjectiveConditionData[currentCondition].EnableGameObjects,
                        ObjectiveConditionData[currentCondition].ObjectiveDescriptionKey);
                    break;
            }
        }

        // Lets UpdateObjective tick the constructed conditions.
        active = true;
    }
}
