/*
 * Pushes the rigidbody forward along its local axis when the key is used, either once per press or
 * on every physics step while held. It only pushes while the speed is below maxVelocity.
 */
using UnityEngine;

public partial class VehicleNitro : MonoBehaviour
{
    public enum Mode { Impulse, Constant }

    public Mode mode;
    public KeyCode key;
    public float value;
    public float maxVelocity;

    private Rigidbody m_rigidbody;

    void OnEnable()
    {
        m_rigidbody = GetComponent<Rigidbody>();
    }

    void Update()
    {
        if (mode == Mode.Impulse && Input.GetKeyDown(key))
            if (m_rigidbody.velocity.magnitude < maxVelocity)
                m_rigidbody.AddRelativeForce(Vector3.forward * value, ForceMode.VelocityChange);
    }

    void FixedUpdate()
    {
        if (mode == Mode.Constant && Input.GetKey(key))
            if (m_rigidbody.velocity.magnitude < maxVelocity)
                m_rigidbody.AddRelativeForce(Vector3.forward * value, ForceMode.Acceleration);
    }
}
