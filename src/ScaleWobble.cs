/*
 * Pulses the object's scale around startScale every frame.
 */
using System;
using UnityEngine;

public partial class ScaleWobble : MonoBehaviour
{
	public Vector3 startScale;
	public float speed;
	public float pulseScale;

	private void Update()
	{
		Vector3 localScale = Vector3.one;
		// Unscaled time keeps the pulse moving while Time.timeScale is zero, and every axis gets
		// the same offset between minus and plus pulseScale.
		localScale.x = this.startScale.x + (float)(Math.Cos(Time.unscaledTime * this.speed) * this.pulseScale);
		localScale.y = this.startScale.y + (float)(Math.Cos(Time.unscaledTime * this.speed) * this.pulseScale);
		localScale.z = this.startScale.z + (float)(Math.Cos(Time.unscaledTime * this.speed) * this.pulseScale);
		base.transform.localScale = localScale;
	}
}
