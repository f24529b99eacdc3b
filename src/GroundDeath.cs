/*
 * Ground units have no death sequence: DoDeath calls Complete at once, which fires the stored
 * callback.
 */
using UnityEngine;
using WelbeVel;

public class GroundDeath : Death
{

	protected override void DoDeath()
	{
		Complete();
	}
}
