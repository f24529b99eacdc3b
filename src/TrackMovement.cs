/*
 * Animates a tracked vehicle's treads by scrolling each track's texture offset and spinning that
 * track's child wheels. The EVP VehicleController's steer input and speed drive it every frame.
 * Initialize must run first: it takes two tracks and their speeds from ShipInfo and sets the flag
 * that Update waits on. Each frame's movement is a fraction of ScrollSpeed, set by how close speed
 * is to the forward or reverse maximum.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;
 

public partial class TrackMovement : MonoBehaviour
{
    public MeshRenderer LeftTrack;
    public MeshRenderer RightTrack;
    public float ScrollSpeed;
    public float RotationSpeed;
    public float OnSpotTurnSpeed = 1f;
    public float CompensationSpeed = 1f;

    private EVP.VehicleController controller;
    private Transform[] LeftWheels;
    private Transform[] RightWheels;
    private bool initialized;
    private float leftOffset;
    private float rightOffset;

    public void Initialize()
    {
        controller = GetComponent<EVP.VehicleController>();
        ShipInfo info = GetComponentInChildren<ShipInfo>();
        // Without ShipInfo the component stays idle.
        if (info == null)
        {
            initialized = false;
            return;
        }

        // Only the first two tracks are used; with fewer, the method returns and leaves
        // initialized as it was.
        if (info.Tracks.Length >= 2)
        {
            LeftTrack = info.Tracks[0];
            RightTrack = info.Tracks[1];
            ScrollSpeed = info.TrackScrollSpeed;
            RotationSpeed = info.TrackRotationSpeed;
            initialized = true;
        }
        else
        {
            return;
        }

        if (LeftTrack.transform.childCount != 0)
        {
            // Every child of a track counts as a wheel, and each starts at a random angle from 0
            // to 359 so the wheels don't turn in step.
            LeftWheels = new Transform[LeftTrack.transform.childCount];
            for (var i = 0; i < LeftWheels.Length; i++)
            {
                LeftWheels[i] = LeftTrack.transform.GetChild(i);
                LeftWheels[i].Rotate(new Vector3(UnityEngine.Random.Range(0, 360), 0, 0));
            }
        }

        if (RightTrack.transform.childCount != 0)
        {
            RightWheels = new Transform[RightTrack.transform.childCount];
            for (var i = 0; i < RightWheels.Length; i++)
            {
                RightWheels[i] = RightTrack.transform.GetChild(i);
                RightWheels[i].Rotate(new Vector3(UnityEngine.Random.Range(0, 360), 0, 0));
            }
        }
    }

    private void Update()
    {
        if (!initialized)
            return;
        if (controller.steerInput != 0)
        {
            // Below 0.2 in either direction, the vehicle counts as turning on the spot.
            var isOnSpotTurn = Mathf.Abs(controller.speed) < 0.2f;
            if (controller.steerInput < 0)
            {
                if (isOnSpotTurn)
                {
                    // On a spot turn the two offsets move in opposite directions and the wheels
                    // spin oppositely, at the fixed OnSpotTurnSpeed rate.
                    float moveAmount = ScrollSpeed * Time.deltaTime * OnSpotTurnSpeed;
                    leftOffset += moveAmount;
                    rightOffset -= moveAmount;
                    RotateWheels(LeftWheels, -1f, moveAmount);
                    RotateWheels(RightWheels, 1f, moveAmount);

                }
                else
                {
                    // InverseLerp clamps to 0..1: with maxSpeedForward 20 and speed 10 the ratio
                    // is 0.5, and a negative speed while steering gives 0, so the treads stay
                    // still.
                    var scrollSpeedRatio = Mathf.InverseLerp(0f, controller.maxSpeedForward, controller.speed);
                    float moveAmount = ScrollSpeed * Time.deltaTime * scrollSpeedRatio;
                    // In a left turn only the left side is scaled by CompensationSpeed; the
                    // right-turn branch scales the right side instead. Both treads run forward.
                    leftOffset -= moveAmount * CompensationSpeed;
                    rightOffset -= moveAmount;
                    RotateWheels(LeftWheels, 1f, moveAmount * CompensationSpeed);
                    RotateWheels(RightWheels, 1f, moveAmount);
                }
                
               
            }
            else if (controller.steerInput > 0)
            {
                if (isOnSpotTurn)
                {
                    float moveAmount = ScrollSpeed * Time.deltaTime * OnSpotTurnSpeed;
                    leftOffset -= moveAmount;
                    rightOffset += moveAmount;
                    RotateWheels(LeftWheels, 1f, moveAmount);
                    RotateWheels(RightWheels, -1f, moveAmount);
                }
                else
                {
                    var scrollSpeedRatio = Mathf.InverseLerp(0f, controller.maxSpeedForward, controller.speed);
                    float moveAmount = ScrollSpeed * Time.deltaTime * scrollSpeedRatio;
                    leftOffset -= moveAmount;
                    rightOffset -= moveAmount * CompensationSpeed;
                    RotateWheels(LeftWheels, 1f, moveAmount);
                    RotateWheels(RightWheels, 1f, moveAmount * CompensationSpeed);

                }


            }
               
                
        }
        else
        {
            if (controller.speed > 0)
            {
                var scrollSpeedRatio = Mathf.InverseLerp(0f, controller.maxSpeedForward, controller.speed);
                float moveAmount = ScrollSpeed * Time.deltaTime * scrollSpeedRatio;
                leftOffset -= moveAmount;
                RotateWheels(LeftWheels, 1, moveAmount);
                rightOffset -= moveAmount;
                RotateWheels(RightWheels, 1, moveAmount);
            }
            else
            {
                var scrollSpeedRatio =
                    Mathf.InverseLerp(0f, controller.maxSpeedReverse, Mathf.Abs(controller.speed));
                // Reverse uses maxSpeedReverse and a negated amount, so offsets grow and wheels
                // spin backwards; a speed of exactly 0 also lands here and moves nothing.
                float moveAmount = -1f * ScrollSpeed * Time.deltaTime * scrollSpeedRatio;
                leftOffset -= moveAmount;
                RotateWheels(LeftWheels, 1, moveAmount);
                rightOffset -= moveAmount;
                RotateWheels(RightWheels, 1, moveAmount);
            }
        }

        LeftTrack.material.mainTextureOffset = new Vector2(leftOffset, 0);
        RightTrack.material.mainTextureOffset = new Vector2(rightOffset, 0);
    }

    /// <summary>
    /// Turns each wheel about its local X by speed × direction × RotationSpeed degrees; a null
    /// list, left by a track with no children, is skipped.
    /// </summary>
    void RotateWheels(Transform[] list, float direction, float speed)
    {
        if (list == null) return;
        for (var i = 0; i < list.Length; i++)
            list[i].Rotate(new Vector3(speed * direction * RotationSpeed, 0, 0), Space.Self);
    }
}
