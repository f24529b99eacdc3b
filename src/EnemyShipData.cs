/*
 * An asset of enemy stats. Enemy units multiply health and damage by the difficulty modifier, and
 * take speed, fire rate and range as stored.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "EnemyShipData", menuName = "Warships/EnemyShipData", order = 1)]
[Serializable]
public class EnemyShipData : ShipDataObject
{
	public float Health;
	public float Speed;
	public float Damage;
	public float FireRate;
	public float Range;

	public EnemyShipData()
	{

	}
}
