/*
 * How the shop camera frames one ship: distance and the tween to it, plus rotation and position
 * offsets around the ship.
 */
using System;
using UnityEngine;
using DG.Tweening;

[Serializable]
public class CameraSetting
{
    public float Offset;
    public float DurationOffset;
    public Ease Ease;
    public Vector3 RotationOffset;
    public Vector3 PositionOffset;
}
