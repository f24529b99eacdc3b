/*
 * Each frame this copies drive inputs from a CharacterShip and clamps them. Each physics step it
 * turns the forward and reverse values into throttle and brake for a VehicleController. How they
 * are split depends on whether the vehicle is moving forward, moving backward or nearly still.
 */
using UnityEngine;

namespace EVP
{
    // Simple AI driver
    public partial class VehicleAIController : MonoBehaviour
    {
        public VehicleController target;
        public CharacterShip InputData;

        float currentSpeed;
        float currentRotation;
        float forwardInput;
        float reverseInput;
        float steerInput;
        float throttleInput;
        float brakeInput;
        float handbrakeInput;
        float minSpeed;
        float minInput;

        // When waking up, setup target if necessary
        void OnEnable()
        {
            // Falls back to a VehicleController on the same GameObject. If none exists,
            // FixedUpdate returns without driving anything.
            if (target == null)
                target = GetComponent<VehicleController>();
        }

        // Feed behavior
        void Update ()
        {
            currentSpeed = InputData.CurrentSpeed;
            currentRotation = InputData.RotationSpeed;

            // The setters clamp the values, so the raw ship inputs may lie outside the 0..1 or
            // -1..1 ranges.
            SetThrottleInput(InputData.shipThrottleInput);
            SetBrakeInput(InputData.shipBrakeInput);
            SetSteeringInput(InputData.shipSteeringInput);
        }

        // Apply AI input to vehicle component
        void FixedUpdate ()
        {
            if (target == null)
                return;

            // throttle and brake value calculation depending on vehicle movement direction
            throttleInput = 0;
            brakeInput = 0;

            minSpeed = 0.1f;
            minInput = 0.1f;

            // When moving forward faster than 0.1, forward input drives and reverse input acts as
            // a brake rather than as reverse throttle.
            if (target.speed > minSpeed) 
            {   // driving forward
                throttleInput = forwardInput;
                brakeInput = reverseInput;
            }
            else if (reverseInput > minInput) 
            {  // reverse
                // Reverse is only sent as negative throttle once speed is 0.1 or less. For
                // example, reverseInput 0.6 gives throttle -0.6 and brake 0.
                throttleInput = -reverseInput;
                brakeInput = 0;
            }
            else if (forwardInput > minInput) 
            {
                if (target.speed < -minSpeed)
                {   // driving backwards, force brake
                    // While still rolling backwards faster than 0.1, forward input brakes first
                    // instead of throttling against the motion.
                    throttleInput = 0;
                    brakeInput = forwardInput;
                }
                else 
                {   // initial forward but vehicle not moving, set forward throttle
                    throttleInput = forwardInput;
                    brakeInput = 0;
                }
            }
            
            target.steerInput = steerInput;
            target.throttleInput = throttleInput;
            target.brakeInput = brakeInput;
            target.handbrakeInput = handbrakeInput;
          
        }
        /// <summary>
        /// Steering is clamped to -1..1. Throttle and reverse are clamped to 0..1, which keeps the
        /// sign logic in FixedUpdate valid.
        /// </summary>
        public void SetSteeringInput(float _steerInput)
        {
            steerInput = Mathf.Clamp(_steerInput, -1f, 1f);
        }
        public void SetThrottleInput(float _throttleInput)
        {
            forwardInput = Mathf.Clamp01(_throttleInput);
        }
        public void SetBrakeInput(float _reverseInput)
        {
            reverseInput = Mathf.Clamp01(_reverseInput);
        }
    }
}
