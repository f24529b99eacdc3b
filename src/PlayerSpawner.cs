using UnityEngine;

// Marks where the player's ship starts; the endless mode puts the player back here between waves.
public class PlayerSpawner : MonoBehaviour
{
}
