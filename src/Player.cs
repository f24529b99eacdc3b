/*
 * Marks the player's vehicle; Controller is the vehicle controller on the same object, read for
 * its speed. ResetSpeed and ResetFlag settle the vehicle and its flag cloth after it is moved back
 * to the start.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public EVP.VehicleController Controller
    {
        get { return GetComponent<EVP.VehicleController>(); }
    }

    public void ResetSpeed()
    {
        var body = GetComponent<Rigidbody>();
        body.velocity = Vector3.zero;
        body.angularVelocity = Vector3.zero;
    }

    public void ResetFlag()
    {
        foreach (var cloth in GetComponentsInChildren<Cloth>()) cloth.ClearTransformMotion();
    }
}
