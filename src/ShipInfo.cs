/*
 * Sits on a ship model and names its hull renderer and its track renderers, with the speeds the
 * tracks scroll and their wheels turn at.
 */
using UnityEngine;

public class ShipInfo : MonoBehaviour
{
    public MeshRenderer MeshRenderer;
    public MeshRenderer[] Tracks;
    public float TrackScrollSpeed;
    public float TrackRotationSpeed;
}
