// Stand-in for Edy's Vehicle Physics VehicleController: each fixed step drives its rigidbody along its forward axis from the throttle, brake and steer inputs.
using UnityEngine;

namespace EVP
{
    public class VehicleController : MonoBehaviour
    {
        const float Gravity = 9.81f, TurnRate = 45f, FullTurnSpeed = 5f, RollingResistance = 0.1f;

        public float maxSpeedForward = 27f;
        public float maxSpeedReverse = 12f;
        public float maxBrakeForce = 3000f;
        public float tireFriction = 1f;
        public float antiRoll = 0.2f;
        public float steeringLimitRatio = 0.5f;

        public float steerInput;
        public float throttleInput;
        public float brakeInput;
        public float handbrakeInput;

        Rigidbody body;

        // Forward speed in m/s, negative when reversing.
        public float speed { get; private set; }

        // Throttle accelerates up to the forward or reverse top speed as fast as the tyres grip
        // (tireFriction times g); without throttle it coasts down by RollingResistance times g;
        // brake and handbrake slow down by maxBrakeForce over the mass;
        // steering turns at up to TurnRate degrees a second, less when slow, mirrored in reverse.
        void FixedUpdate()
        {
            if (body == null) body = GetComponent<Rigidbody>();
            if (body == null || body.isKinematic) return;
            var dt = Time.fixedDeltaTime;
            var forward = transform.forward;
            var v = Vector3.Dot(body.velocity, forward);
            var throttle = Mathf.Clamp(throttleInput, -1f, 1f);
            var top = throttle >= 0f ? throttle * maxSpeedForward : throttle * maxSpeedReverse;
            if (throttle != 0f) v = Mathf.MoveTowards(v, top, Mathf.Abs(throttle) * tireFriction * Gravity * dt);
            else v = Mathf.MoveTowards(v, 0f, RollingResistance * Gravity * dt);
            var brake = Mathf.Max(Mathf.Clamp01(brakeInput), Mathf.Clamp01(handbrakeInput));
            if (brake > 0f) v = Mathf.MoveTowards(v, 0f, brake * maxBrakeForce / body.mass * dt);
            speed = v;
            body.velocity = forward * v + Vector3.up * body.velocity.y;
            var turn = Mathf.Clamp(steerInput, -1f, 1f) * TurnRate * Mathf.Clamp(v / FullTurnSpeed, -1f, 1f);
            body.angularVelocity = Vector3.up * turn * Mathf.Deg2Rad;
        }
    }
}
