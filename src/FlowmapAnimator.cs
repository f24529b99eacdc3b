/*
 * Runs a two-phase flow-map cycle. Two offsets start half a cycle apart (0 and 3 for cycle 6),
 * advance by flowSpeed per second, wrap at the cycle length, and are sent to the material each
 * frame.
 */
using UnityEngine;
public partial class FlowmapAnimator : MonoBehaviour
{
	public float flowSpeed;

	private Material currentMaterial;
	private float cycle;
	private float halfCycle;
	private float flowMapOffset0;
	private float flowMapOffset1;

	void Reset()
	{
		flowSpeed = .25f;		
	}
	void Start()
	{
		currentMaterial = GetComponent<Renderer>().material;
		cycle = 6;
		halfCycle = cycle * .5f;
		flowMapOffset0 = 0;
		flowMapOffset1 = halfCycle;
		currentMaterial.SetFloat("halfCycle", halfCycle);
	}
	void Update()
	{
		flowMapOffset0 += flowSpeed * Time.deltaTime;
		flowMapOffset1 += flowSpeed * Time.deltaTime;
		
		while (flowMapOffset0 >= cycle)
			flowMapOffset0 -= cycle;
		while (flowMapOffset1 >= cycle)
			flowMapOffset1 -= cycle;
		currentMaterial.SetFloat("flowMapOffset0", flowMapOffset0);
		currentMaterial.SetFloat("flowMapOffset1", flowMapOffset1);
	}
}
