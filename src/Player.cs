/*
 * Marks the player's vehicle; Controller is the vehicle controller on the same object, read for
 * its speed.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public EVP.VehicleController Controller
    {
        get { return GetComponent<EVP.VehicleController>(); }
    }
}
