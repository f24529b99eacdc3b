/*
 * Builds an objective's runtime conditions from its serialized data, wires their success and fail
 * events and ticks them. The first outcome of any condition becomes the objective's own success or
 * failure. Begin creates one condition per data entry, scaling destroy counts by difficulty and
 * wrapping entries that subscribe to a condition of the shared GlobalMissionObjective. When any
 * one condition succeeds or fails, all of them are unhooked and stopped before ObjectiveSuccess or
 * ObjectiveFail is raised.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WelbeVel;

[Serializable]
public class MissionObjective
{
    public string ObjectiveDescription;
    public List<ObjectiveConditionData> ObjectiveConditionData;
    /// <summary>
    /// One slot per entry in ObjectiveConditionData; a slot stays null when its type has no case or
    /// when Begin returned early.
    /// </summary>
    public ObjectiveCondition[] objectiveConditions
    {
        get;
        protected set;
    }

    public Action ObjectiveSuccess;
    public Action ObjectiveFail;

    protected bool active = false;

    /// <summary>
    /// Complete is set by Stop, so after the objective ends every started condition counts, whether
    /// it succeeded or not.
    /// </summary>
    public int ObjectiveConditionCompleteCount()
    {
        int completeCount = 0;

        foreach (var condition in objectiveConditions)
            if (condition != null && condition.Complete)
                completeCount++;

        return completeCount;
    }

    public void Begin(ref GlobalMissionObjective globalObjective)
    {
        objectiveConditions = new ObjectiveCondition[ObjectiveConditionData.Count];
        // With Difficulty 2 the modifier is 1.5, so a RequiredTargets of 5 becomes 7.5 and the
        // cast to uint truncates it to 7; group requirements are not scaled.
        float difficultyModifier = 1f;

        if (LoadInScenes.Instance != null && LoadInScenes.Instance.Difficulty > 0)
            difficultyModifier += 0.25f * LoadInScenes.Instance.Difficulty;

        for (int currentCondition = 0; currentCondition < ObjectiveConditionData.Count; ++currentCondition)
        {
            bool wasCompleted = false;

            switch (ObjectiveConditionData[currentCondition].ConditionType)
            {
                case ConditionType.DestroyTargets:
                    objectiveConditions[currentCondition] = new DestroyTargetsCondition
                        (
                        ObjectiveConditionData[currentCondition].Destructibles,
                        (uint)(ObjectiveConditionData[currentCondition].RequiredTargets * difficultyModifier),
                        ObjectiveConditionData[currentCondition].UseSeperateRequiredTargets,
                        ObjectiveConditionData[currentCondition].GroupRequiredTargets
                        );
                    break;
                case ConditionType.ReachDestination:
                    objectiveConditions[currentCondition] = new ReachDestinationCondition(ObjectiveConditionData[currentCondition].Destination);
                    break;
                case ConditionType.ProtectTargets:
                    objectiveConditions[currentCondition] = new ProtectTargetsCondition(ObjectiveConditionData[currentCondition].Destructibles, ObjectiveConditionData[currentCondition].RequiredTargets);
                    break;
                case ConditionType.TimeLimit:
                    objectiveConditions[currentCondition] = new TimeLimitCondition(ObjectiveConditionData[currentCondition].TimeLimit, ObjectiveConditionData[currentCondition].SuccessOnZero);
                    break;
                case ConditionType.EnableGameObjects:
                    objectiveConditions[currentCondition] = new EnableGameObjectsCondition(ObjectiveConditionData[currentCondition].EnableGameObjects, ObjectiveConditionData[currentCondition].ObjectiveDescriptionKey);
                    break;
                case ConditionType.SubscribeToGlobal:
                    var cond = ObjectiveConditionData[currentCondition];

                    // A negative index means no global condition was chosen, which throws.
                    int globalIndex = cond.GlobalIndex;
                    if (globalIndex >= 0)
                    {
                        //Check if 'Global Condition' was already completed, for example with scenario missions..
                        wasCompleted = globalObjective.objectiveConditions[globalIndex].Complete;
                        // A global condition therefore starts only when the first objective refers
                        // to it.
                        if (!globalObjective.objectiveConditions[globalIndex].Active)
                            globalObjective.objectiveConditions[globalIndex].Begin();

                        objectiveConditions[currentCondition] = new GlobalCondition(globalObjective.objectiveConditions[globalIndex]);
                    }
                    else
                        throw new Exception("No Global Objective Condition selected!");

                    break;
            }

            if (objectiveConditions[currentCondition] != null)
            {
                // Handlers are attached before Begin because Begin may report success at once, and
                // a GlobalCondition copies the handlers of ConditionSuccess and ConditionFail as
                // they are when it begins.
                objectiveConditions[currentCondition].ConditionSuccess += OnConditionSuccess;
                objectiveConditions[currentCondition].ConditionFail += OnConditionFail;
                objectiveConditions[currentCondition].Begin();
                active = true;

                // The manual success unhooks and stops every condition and raises
                // ObjectiveSuccess, and NewObjectiveBegin is then not raised.
                if (wasCompleted == true)
                {
                    objectiveConditions[currentCondition].ConditionSuccess(); //Bit silly, but I rather do this then excessive editing.
                    return; //The objective is done: the later conditions are not set up
                }
            }
        }

        MissionEvents.NewObjectiveBegin();
    }

    public void UpdateObjective()
    {
        // Null slots are skipped, so a partly built array is fine.
        if (active)
        {
            for (int currentCondition = 0; currentCondition < objectiveConditions.Length; ++currentCondition)
            {
                if (objectiveConditions[currentCondition] != null)
                {
                    objectiveConditions[currentCondition].UpdateCondition();
                }
            }
        }
    }

    protected void OnConditionSuccess()
    {
        // ObjectiveConditionData.Count equals the array length set in Begin; one success ends the
        // objective, so pending conditions are unhooked and stopped too.
        for (int currentCondition = 0; currentCondition < ObjectiveConditionData.Count; ++currentCondition)
        {
            if (objectiveConditions[currentCondition] != null)
            {
                objectiveConditions[currentCondition].ConditionSuccess -= OnConditionSuccess;
                objectiveConditions[currentCondition].ConditionFail -= OnConditionFail;
                objectiveConditions[currentCondition].Stop();
            }
        }

        ObjectiveSuccess?.Invoke();
    }

    protected void OnConditionFail()
    {
        // Same teardown as on success: the first failing condition fails the whole objective.
        for (int currentCondition = 0; currentCondition < ObjectiveConditionData.Count; ++currentCondition)
        {
            if (objectiveConditions[currentCondition] != null)
            {
                objectiveConditions[currentCondition].ConditionSuccess -= OnConditionSuccess;
                objectiveConditions[currentCondition].ConditionFail -= OnConditionFail;
                objectiveConditions[currentCondition].Stop();
            }
        }

        ObjectiveFail?.Invoke();
    }
}
