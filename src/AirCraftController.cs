/*
 * Moves an aircraft each physics step along a steered heading. The turn and head calls choose a
 * bank direction, which FixedUpdate applies through Turn: it nudges the heading and rotates the
 * transform toward it. The velocity then gains the forward vector, is scaled by Throttle, is
 * capped at MaxVelocity and is added to the position. Accelerate and DeAccelerate move Throttle
 * within its limits, and HeadUp hands pitch over to a DOTween rotation.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Controls the aircraft.
/// Can be controlled by user input, or a custom script.
/// </summary>
public partial class AirCraftController : MonoBehaviour
{
    public float Throttle;
    public float MinThrottle;
    public float MaxThrottle;
    public float Acceleration;
    public float MaxVelocity;
    public float BankingSpeed;
    public float BankingLimit;

    private float CurrentBankingSpeed;
    private float currentBanking;
    private Vector3 heading;
    private Vector3 currentVelocity;
    private bool headingUp;
    private BankDirection currentDirection = BankDirection.None;
    private BankDirection LastDirection = BankDirection.None;

    void Start()
    {
        heading = transform.forward;
    }

    void FixedUpdate()
    {
        Turn(currentDirection);
        heading.Normalize();
        // The velocity is added straight to the position, so it is measured in units per fixed
        // step. Because it is multiplied by Throttle each step, on a steady heading it settles at
        // Throttle / (1 − Throttle). Throttle 0.5 gives 1 unit per step, while a Throttle of 1 or
        // more keeps growing until the cap.
        currentVelocity += transform.forward;
        currentVelocity *= Throttle;
        // Comparing squared lengths avoids a square root. Example: with MaxVelocity 2, a velocity
        // of length 3 is rescaled to length 2.
        if (currentVelocity.sqrMagnitude > MaxVelocity * MaxVelocity)
        {
            currentVelocity.Normalize();
            currentVelocity *= MaxVelocity;
        }

        transform.position += currentVelocity;
    }

    void Turn(BankDirection direction)
    {
        switch (direction)
        {
            case BankDirection.Left:
                // While a turn is held, the bank speed ramps up by 600 per second, so the banking
                // grows faster the longer the turn lasts.
                CurrentBankingSpeed += Time.deltaTime * 600f;
                currentBanking += -CurrentBankingSpeed * Time.deltaTime;
                // Slerp halfway between the rotated heading and the heading gives a heading turned
                // by half the step. Adding that to the heading and normalising in FixedUpdate
                // turns the heading by about a quarter of the step. Example: BankingSpeed 60 with
                // a 0.02 s step rotates 1.2°, so the heading moves about 0.3°.
                heading += Vector3.Slerp(Quaternion.Euler(0, -BankingSpeed * Time.deltaTime, 0) * heading, heading, 0.5f);
                break;
            case BankDirection.Right:
                CurrentBankingSpeed += Time.deltaTime * 600f;
                currentBanking += CurrentBankingSpeed * Time.deltaTime;
                heading += Vector3.Slerp(Quaternion.Euler(0, BankingSpeed * Time.deltaTime, 0) * heading, heading,
                    0.5f);
                break;
            case BankDirection.None:
                break;
        }

        // Skipped once HeadUp has run, so this step does not overwrite the pitch tween's rotation.
        if (!headingUp)
        {
            var q = Quaternion.FromToRotation(transform.forward, heading) * transform.rotation;
            transform.rotation = Quaternion.Slerp(q, transform.rotation, 0.1f);

        }
    }

    /// <summary>
    /// Clamps currentBanking to ±BankingLimit. Example: with a limit of 30, 50 gives 30 and −50
    /// gives −30.
    /// </summary>
    void LimitBanking(out float v)
    {
        v = currentBanking > BankingLimit ? BankingLimit : currentBanking;
        v = v < -BankingLimit ? -BankingLimit : v;
    }

    private bool WithinTurnHeading() => Vector3.Angle(transform.forward, heading) < BankingLimit;


    public void TurnLeft()
    {
        // Resetting the bank speed to BankingSpeed restarts the ramp in Turn with each new turn
        // command.
        CurrentBankingSpeed = BankingSpeed;
        LastDirection = currentDirection;
        currentDirection = BankDirection.Left;
    }

    public void TurnRight()
    {
        CurrentBankingSpeed = BankingSpeed;
        LastDirection = currentDirection;
        currentDirection = BankDirection.Right;
    }

    public void HeadForward()
    {
        LastDirection = currentDirection;
        currentDirection = BankDirection.None;
    }

    public void HeadUp()
    {
        headingUp = true;
        transform.DOLocalRotate(transform.localEulerAngles + new Vector3(-45, 0, 0), 5, RotateMode.FastBeyond360);
    }


    public void Accelerate()
    {
        // Scaled by Time.deltaTime, so Acceleration is a rate per second. Example: Acceleration 2
        // over a 0.02 s step adds 0.04 before clamping.
        Throttle = Mathf.Clamp(Throttle + Acceleration * Time.deltaTime, MinThrottle, MaxThrottle);
    }

    public void DeAccelerate()
    {
        Throttle = Mathf.Clamp(Throttle - Acceleration * Time.deltaTime, MinThrottle, MaxThrottle);
    }
}
