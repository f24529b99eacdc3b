using UnityEngine;

// A unit's adjustable stats: the endless mode raises its enemies' health wave by wave.
public class Stats : MonoBehaviour
{
	public void ChangeHealthMultiplier(float multiplier)
	{
		Health health = GetComponent<Health>();
		health.StartHealth *= multiplier;
		health.ResetHealth();
	}
}
