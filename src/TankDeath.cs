/*
 * Tank death: after the base death logic, it stops movement, navigation and AI, and destroys the
 * tank after a delay.
 */
using System.Collections;
using BehaviorDesigner.Runtime;
using EVP;
using UnityEngine;
using UnityEngine.AI;

public partial class TankDeath : Death
{
	public float TimeBeforeDespawn;

	public TankDeath()
	{
		// Default delay of 5 seconds; a value set in the Inspector replaces it.
		this.TimeBeforeDespawn = 5f;
	}

	protected override void DoDeath()
	{
		base.DoDeath();
		base.StartCoroutine(this.Despawn());
		// Every component turned off here must be present, or GetComponent returns null and the
		// call throws.
		base.GetComponent<VehicleController>().enabled = false;
		base.GetComponentInChildren<NavMeshAgent>().enabled = false;
		base.GetComponentInChildren<BehaviorTree>().enabled = false;
		base.GetComponent<Rigidbody>().velocity = Vector3.zero;
	}

	private IEnumerator Despawn()
	{
		yield return new WaitForSeconds(TimeBeforeDespawn);
		Destroy(gameObject);
	}
}
