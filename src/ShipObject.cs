/*
 * Sits on a ship prefab and holds the data objects that describe it: ShipData for the player's
 * ship, EnemyData for the enemy version.
 */
using UnityEngine;

public class ShipObject : MonoBehaviour
{
    public ShipDataObject ShipData;
    public ShipDataObject EnemyData;
}
