/*
 * Fails when the number of surviving protected targets drops below a required count, and succeeds
 * when enough of them reach a convoy destination. The constructor flattens every group's items
 * into one target list and starts the alive count from items not yet destroyed. Begin listens to
 * both ally and enemy kill events. Each kill of a listed target lowers the count and refreshes the
 * HUD.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class ProtectTargetsCondition : ObjectiveCondition
{
    public uint aliveTargets
    {
        get;
        protected set;
    }

    public readonly uint requiredAliveTargets;

    /// <summary>
    /// Number of groups, used only as the HUD row count.
    /// </summary>
    int groupAmount;

    private readonly MissionDestructibles[] destructibles;
    private readonly Transform[] targets;

    uint destinationReachedTargets = 0;
    public uint DestinationReachedTargets => destinationReachedTargets;

    public ProtectTargetsCondition(MissionDestructibles[] _destructibles, uint _requiredTargets)
    {
        requiredAliveTargets = _requiredTargets;
        List<Transform> transforms = new List<Transform>();

        uint destroyedItems = 0;
        for (int currentArray = 0;
            currentArray < _destructibles.Length;
            ++currentArray)
        {
            destroyedItems += _destructibles[currentArray].DestroyedItems;

            for (int currentTransform = 0;
                currentTransform < _destructibles[currentArray].DestructibleItems.Length;
                ++currentTransform)
            {
                transforms.Add(_destructibles[currentArray].DestructibleItems[currentTransform]);
            }

            ConvoyObjective convoy = _destructibles[currentArray] as ConvoyObjective;
            if (convoy != null)
            {
                // Arrivals are counted from construction on, whether or not Begin has run.
                convoy.TargetsReachedDestinationChanged += TargetsReachedDestination;
            }
        }

        targets = transforms.ToArray();
        // Two groups of 3 items with 1 already destroyed give 5 alive targets.
        aliveTargets = (uint)targets.Length - destroyedItems;
        destructibles = _destructibles;
        groupAmount = _destructibles.Length;
    }

    public override void Begin()
    {
        EventManager.OnAllyKilled += OnTargetKilled;
        EventManager.OnEnemyKilled += OnTargetKilled;
        base.Begin();

        // A condition that starts below its requirement fails at once.
        if (aliveTargets < requiredAliveTargets)
            TargetsDestroyed();
    }

    public override void Stop()
    {
        EventManager.OnAllyKilled -= OnTargetKilled;
        EventManager.OnEnemyKilled -= OnTargetKilled;
        base.Stop();
    }

    void TargetsReachedDestination(Transform target)
    {
        if (targets.FirstOrDefault(x => x == target) == null)
        {
            // That specific target was not registered with this objective
            // Ignore it.
            return;
        }

        destinationReachedTargets++;

        // Arrivals are measured against requiredAliveTargets: with 3 required, the third arriving
        // target succeeds.
        if (destinationReachedTargets >= requiredAliveTargets)
        {
            // Success
            GlobalConditionSuccess?.Invoke();
            ConditionSuccess?.Invoke();
        }

    }

    void OnTargetKilled(Transform targetTransform)
    {
        if (_active)
        {
            for (int currentTarget = 0;
                currentTarget < targets.Length;
                ++currentTarget)
            {
                // Destroyed Unity objects compare equal to null and are skipped.
                if (targets[currentTarget] != null)
                {
                    if (targets[currentTarget].transform == targetTransform)
                    {
                        aliveTargets -= 1;
                        ConditionChanged();

                        // It fails only on dropping below the requirement: with 4 alive and 3
                        // required, the first kill leaves 3 and passes, and the second leaves 2
                        // and fails.
                        if (aliveTargets < requiredAliveTargets)
                            TargetsDestroyed();
                    }
                }
            }
        }
    }

    void TargetsDestroyed()
    {
        EventManager.OnAllyKilled -= OnTargetKilled;
        GlobalConditionFail?.Invoke();
        ConditionFail?.Invoke();
    }

    public override int GetConditionAmount()
    {
        return groupAmount;
    }

    public override List<string> GetPrefixes()
    {
        List<string> prefixes = new List<string>();

        string prefix = string.Empty;
        // The label comes from the first group only, so at least one group is needed; priority is
        // the localised ID, then the Description, then the default key.
        if (!string.IsNullOrEmpty(destructibles[0].LocalisedID))
        {
            prefix = I2.Loc.ScriptLocalization.Get(destructibles[0].LocalisedID) + " ";
        }
        if (!string.IsNullOrEmpty(destructibles[0].Description) && string.IsNullOrEmpty(prefix))
        {
            prefix = destructibles[0].Description + " ";
        }
        if (string.IsNullOrEmpty(prefix))
            prefix = I2.Loc.ScriptLocalization.Get("Objectives/Protect Targets Objective");

        prefixes.Add(prefix);

        return prefixes;
    }

    public override List<string> GetSuffix()
    {
		var suffix = new List<string>();
		// The alive count is capped for display, so 5 alive with 3 required shows 3/3 in green.
		var color = aliveTargets < requiredAliveTargets ? "<color=orange>" : "<color=green>";
		suffix.Add(color + Mathf.Min(aliveTargets, requiredAliveTargets) + "/" + requiredAliveTargets + "</color>");
        return suffix;
    }
}
