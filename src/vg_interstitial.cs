/*
 * The house-ad plugin's shared settings: the bundle id that identifies this game to the ad server
 * and in store links.
 */
using UnityEngine;

public class vg_interstitial : MonoBehaviour
{
    public static string GBundleId { get { return Application.identifier; } }
}
