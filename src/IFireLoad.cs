/*
 * An aircraft weapon load the behaviour tree fires at a target and asks whether it is still firing.
 */
using UnityEngine;

public interface IFireLoad
{
    bool IsFiring { get; }

    void Use(Transform target);
}
