/*
 * Sinks a ship when it dies. DoDeath starts a random sinking, and Update then rolls the hull
 * toward 180 degrees on one side, may pitch it, and lowers it each frame. Complete fires once the
 * ship has dropped 1.2 times its size below its starting height. Movement and the depth check both
 * wait until shipRoot is known.
 */
using UnityEngine;
using System.Collections;

public partial class ShipDeath : Death 
{
	public float SinkSpeed;
	public float rotationSpeed;
	public float currentForwardBank;
	public float desiredSideBank;
	public Ship shipRoot;

	private Transform Ship;
	private bool rotate;
	private bool startSink;
	private bool complete;
	private bool isSubmerged;
	private int SinkOnSide;
	private int SinkForwardsOrBackwards;
	private float sinkWhenReachedRotation;
	private float sinkSide;
	private float currentSideBank;
	private float shipYside;
	private float shipYfrontandBack;
	private float startY;
	private float shipSize;

	public ShipDeath()
	{
		SinkSpeed = 1f;
		rotationSpeed = 5f;
		currentForwardBank = 10;
		desiredSideBank = -170;
		rotate = true;
	}

	IEnumerator Start()
	{
		// Waits one frame before looking up the Ship on the root when none is assigned.
		yield return null;

		if(shipRoot == null)
			shipRoot = transform.root.GetComponent<Ship>();


	}

	void Update()
	{
		if (startSink)
		{
			SinkSides();
			CheckShipDepth();
		}
	}

	protected override void DoDeath()
	{
		StartSinking();
	}
	public void StartSinking()
	{
		complete = false;
		// Once sinking has started, a second call does not restart it.
		if (!startSink) 
		{
			Ship = transform;
			SinkShip ();
		}
	}

	void SinkShip()
	{
		// Random.Range with ints excludes the maximum, so the side is 1 or 2. The pitch mode is 0
		// for none, and 1 or 2 for opposite pitch directions.
		SinkOnSide = Random.Range (1, 3);
      
        SinkForwardsOrBackwards = Random.Range (0, 3);
		switch (SinkOnSide) 
		{
		case 1:
			desiredSideBank = -180;
			if (SinkForwardsOrBackwards != 0) 
			{
				// The roll at which fast sinking begins is 80 to 109 degrees with pitch, or 100 to
				// 129 without. The roll speed is 5 to 10 or 5 to 7 degrees per second.
				sinkWhenReachedRotation = Random.Range(80, 110);
				rotationSpeed = Random.Range(5, 11);
				if (SinkForwardsOrBackwards == 1) 
					sinkSide = -0.2f;
				else
					sinkSide = 0.2f;
			} 
			else 
			{
				sinkWhenReachedRotation = Random.Range(100, 130);
				rotationSpeed = Random.Range(5, 8);
			}


			startSink = true;
			break;
		case 2:
			desiredSideBank = 180;
			if (SinkForwardsOrBackwards != 0) 
			{
				sinkWhenReachedRotation = Random.Range(80, 110);
				rotationSpeed = Random.Range(5, 11);
				if (SinkForwardsOrBackwards == 1) 
					sinkSide = -0.2f;
				else
					sinkSide = 0.2f;
			} 
			else 
			{
				sinkWhenReachedRotation = Random.Range(100, 130);
				rotationSpeed = Random.Range(5, 8);
			}

			startSink = true;
			break;
		}
		// The starting height is kept for the depth check.
		startY = Ship.position.y;
	}

	void SinkSides()
	{
		if( this.Ship == null || shipRoot == null )
			return;

		float x = 0;
		float z = Ship.localEulerAngles.z;

		// Maps 0..360 to -180..180, so 270 becomes -90.
		z = z > 180 ? z - 360 : z;

		if (rotate) 
		{
			if (SinkOnSide == 1) 
			{
				if (desiredSideBank != currentSideBank)
					currentSideBank = Mathf.MoveTowards (currentSideBank, desiredSideBank, Time.deltaTime * rotationSpeed);
			}

			if (SinkOnSide == 2) 
			{
				if (desiredSideBank != currentSideBank)
					currentSideBank = Mathf.MoveTowards (currentSideBank, desiredSideBank, Time.deltaTime * rotationSpeed);

			}
		}	

		if (rotate &&  SinkForwardsOrBackwards != 0) 
		{
			 // Pitch step: sinkSide 0.2 at rotationSpeed 10 gives 0.2 per second, times
			 // currentForwardBank 10, which is 2 degrees per second. The extra descent keeps its
			 // last value after rolling stops.
			 x = sinkSide * rotationSpeed / 10 * Time.deltaTime;
			shipYfrontandBack = Time.deltaTime * (SinkSpeed / 5);
		}

		// Parsed as (side 1 and z below -threshold) or (side 2 and z above threshold). Past the
		// threshold, rolling stops and descent speeds up: SinkSpeed 1 and ShipSize 40 give 2 units
		// per second instead of 0.05.
		if (SinkOnSide == 1 && (z < -sinkWhenReachedRotation && z < 0) || (SinkOnSide == 2 && z > sinkWhenReachedRotation))
		{
			rotate = false;
			shipYside = Time.deltaTime * SinkSpeed *(shipRoot.ShipSize / 20f);
			if (SinkForwardsOrBackwards == 1) 
				sinkSide = -0.3f;
			else if (SinkForwardsOrBackwards == 2)
				sinkSide = 0.3f;
		}
		else
			shipYside = Time.deltaTime * (SinkSpeed / 20);
	




		Ship.position = new Vector3(Ship.position.x, Ship.position.y - shipYside - shipYfrontandBack,Ship.position.z);
		// Roll is set straight from currentSideBank, and pitch is reduced by the step times
		// currentForwardBank.
		Ship.localEulerAngles = new Vector3(Ship.transform.localEulerAngles.x - x * currentForwardBank, Ship.transform.localEulerAngles.y, currentSideBank);
	}


	void CheckShipDepth()
	{
		if( this.Ship == null || shipRoot == null )
			return;

		shipSize = shipRoot.ShipSize;
		// A size of zero is treated as 100.
		if (shipSize == 0)
			shipSize = 100;

		// Example: size 100 completes at 120 below the starting height, and isSubmerged keeps
		// Complete to a single call.
		if (!isSubmerged && Ship.position.y < startY + (-shipSize + (-shipSize / 5)))
		{
			isSubmerged = true;
			Complete();
		}
	}
}
