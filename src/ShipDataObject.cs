/*
 * Base data for player and enemy ships: a display name, a flag sprite and the gun slots. Each
 * GunSlot gives its slot type, whether the player controls it, placement lists and gun names per
 * upgrade step. PlayerShip indexes those names by upgrade level, while Enemy reads only the first.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public abstract partial class ShipDataObject : ScriptableObject
{
	public string UIFriendlyName;
	public Sprite UIFlag;
	public List<GunSlot> GunSlots;

	[Serializable]
	public partial class GunSlot
	{
		public SlotType SlotType;
		public bool Controllable;
		public List<Vector3> Locations;
		public List<float> YRotation;
		public List<Vector2> RotationLimit;
		public string[] UpgradeGunNames;

		public GunSlot()
		{
			// The placement lists start empty, never null.
			Locations = new List<Vector3>();
			YRotation = new List<float>();
			RotationLimit = new List<Vector2>();
		}
	}

}
