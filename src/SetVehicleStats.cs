/*
 * Derives vehicle handling and combat values from a factor using linear formulas. PassVehicleSpeed
 * writes its results into the VehicleController on the same GameObject.
 */
using UnityEngine;
using EVP;

public partial class SetVehicleStats : MonoBehaviour
{
	private const float TIRE_GRIP_MIN = 1f;
	private const float BRAKE_FORCE_MIN = 10000f;
	private const float ANTI_ROLL_MIN = 0.2f;
	private const float MIN_AUTOMATIC_DAMAGE = 7f;

	#region Public Methods

	public void PassVehicleSpeed(float vehicleSpeed)
	{
		VehicleController vControler = GetComponent<VehicleController>();

		// Each value is a base plus a slope times the factor. For factor 0.5 this gives speed 10,
		// brake force 30000, steering ratio 1.55 (it falls as the factor rises) and anti-roll
		// 0.35.
		vControler.maxSpeedForward = 5f + (10f * vehicleSpeed);
		vControler.maxSpeedReverse = 5f + (10f * vehicleSpeed);
		vControler.tireFriction = TIRE_GRIP_MIN + ((TIRE_GRIP_MIN) * vehicleSpeed);
		vControler.maxBrakeForce = BRAKE_FORCE_MIN + (40000f * vehicleSpeed);
		vControler.steeringLimitRatio = 2f + ((-0.9f) * vehicleSpeed);
		vControler.antiRoll = ANTI_ROLL_MIN + (0.3f * vehicleSpeed);
	}


	public float GetArmor(float factor)
	{
		// Factor 0 gives 35 and factor 1 gives 95.
		return 35f + (60f * factor);
	}
	public float GetPrimaryDamage(float factor)
    {
		return 35f + (115f * factor);
	}
	public float GetAutomaticDamage(float factor)
	{
		return MIN_AUTOMATIC_DAMAGE + (43f * factor);
	}
    #endregion

}
