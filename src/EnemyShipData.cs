using System;
using UnityEngine;

[CreateAssetMenu(fileName = "EnemyShipData", menuName = "Warships/EnemyShipData", order = 1)]
[Serializable]
public class EnemyShipData : ShipDataObject
{
	public EnemyShipData()
	{

	}
}
