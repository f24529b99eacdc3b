using System;
using UnityEngine;

[Serializable]
public partial class ObjectiveConditionData
{
    public ConditionType ConditionType;

    public MissionDestructibles[] Destructibles; //The targets to destroy or protect

    public Transform Destination; //The destination to reach

    public GameObject[] EnableGameObjects; //The objects to enable

    public uint RequiredTargets; //The required amount of targets of this type to complete this condition

    public uint[] GroupRequiredTargets; //The required amount of targets of this type to complete this condition

    public bool UseSeperateRequiredTargets;

    public float TimeLimit; //The duration of the time limit in seconds

    public bool SuccessOnZero; //Determines whether or not the time limit will be a success or fail when it reaches zero

	public string SpawnerTag; //Defines which IMissionSpawner is associated with this condition

    public int GlobalIndex;

    public string ObjectiveDescriptionKey;
}
