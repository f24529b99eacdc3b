using System.Collections.Generic;
using UnityEngine;
using System;

public abstract partial class ShipDataObject : ScriptableObject
{
	[Serializable]
	public partial class GunSlot
	{
		public GunSlot()
		{
			Locations = new List<Vector3>();
			YRotation = new List<float>();
			RotationLimit = new List<Vector2>();
		}
	}

}
