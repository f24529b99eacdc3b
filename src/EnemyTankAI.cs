/*
 * Steers an enemy tank along its NavMeshAgent: each frame the agent's desired velocity is turned
 * into steering, brake and throttle inputs for the VehicleController. A front contact with a
 * collider outside the Layer mask reverses both throttle and steering. A back contact, or
 * DriveBackwardsTime after that front contact ends, drives the tank forward again.
 */
using UnityEngine;
using EVP;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.AI;

public partial class EnemyTankAI : Enemy
{	
	public VehicleController VehicleController;
	public BoxCollisionEvents FrontCollision;
	public BoxCollisionEvents BackCollision;
	public LayerMask Layer;
	public bool CanBrakeSharpTurns;
	public float SharpTurnBrake;
	public bool DriveBackwardsIfStuck;
	public float DriveBackwardsTime;
	public bool showDebug;

	private bool ReverseThrottle;
	private bool ReverseSteering;
	private bool Drivebackwards;
	private Tween _drivingBackDelay;

	public EnemyTankAI()
	{
		CanBrakeSharpTurns = true;
		SharpTurnBrake = 15f;

        DriveBackwardsIfStuck = true;
        DriveBackwardsTime = 1;
    }

	private void Awake()
	{
        if (VehicleController == null)
            VehicleController = GetComponent<VehicleController>();
        if (Navigator == null)
            Navigator = GetComponent<NavMeshAgent>();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        FrontCollision.OnCollision.AddListener(OnCollisionFront);
        BackCollision.OnCollision.AddListener(OnCollisionBack);
    }

    protected override void OnDisable()
	{
        base.OnDisable();

        FrontCollision.OnCollision.RemoveListener(OnCollisionFront);
        BackCollision.OnCollision.RemoveListener(OnCollisionBack);

        ResetTank();
	}

    private void OnDestroy()
    {
        if (Navigator.isOnNavMesh)
            Navigator.Stop();
    }

	protected override void Update()
	{
		base.Update();

        Navigation();

        // Runs after the inputs are read from the agent, and puts the agent's transform back at
        // local zero every frame.
        Navigator.transform.localPosition = Vector3.zero;
    }

	protected override void Navigation()
	{
		if (showDebug)
		{
			Vector3 p = new Vector3(transform.position.x, transform.position.y + 2, transform.position.z);
			Debug.DrawRay(p, Vector3.Normalize(Navigator.desiredVelocity) * 2);
		}

		float dist = Math3D.DistanceXZ(Navigator.desiredVelocity);

        // transform.rotation * -Vector3.left is the tank's right axis, so the dot runs from -1 to
        // 1: a desired direction straight right gives 1, straight ahead 0. While reversing, the
        // sign is flipped.
        steerInput = Vector3.Dot(Vector3.Normalize(Navigator.desiredVelocity), transform.rotation * -Vector3.left);
        steerInput *= !ReverseSteering ? 1 : -1;
        VehicleController.steerInput = steerInput;

        // dist is what Math3D.DistanceXZ gives for the desired velocity; under 0.2 the agent wants
        // no movement, so the tank brakes fully.
        brakeInput = dist < 0.2f ? 1 : 0;
        VehicleController.brakeInput = brakeInput;

		float frontBackDot = Vector3.Dot(Vector3.Normalize(Navigator.desiredVelocity), transform.rotation * Vector3.forward);
		float moveSpeed = dist < 0.2f ? 0 : 1;
		// A negative frontBackDot means the goal lies behind. Above SharpTurnBrake (15 by default)
		// the throttle drops to 0. Slower, it eases toward 0.5: a dot of -0.4 gives Lerp(1, 0.5,
		// 0.4) = 0.8.
		if (frontBackDot < 0 && CanBrakeSharpTurns)
        {
            if (VehicleController.speed > SharpTurnBrake)
                moveSpeed = 0;
            else
                moveSpeed = Mathf.Lerp(1, 0.5f, Mathf.Abs(frontBackDot));
        }

        throttleInput = moveSpeed;
        throttleInput *= !ReverseThrottle ? 1 : -1;
        VehicleController.throttleInput = throttleInput;
    }

    /// <summary>
    /// OnCollision true starts reversing. False, when contact is over, schedules ResetDrivingBack
    /// after DriveBackwardsTime through a DOTween delayed call kept in _drivingBackDelay.
    /// </summary>
    protected void OnCollisionFront(Collider collision, bool OnCollision)
    {
        // Layer.value equals itself ORed with the collider's layer bit only when that bit is
        // already set, so layers in Layer never start a reverse.
        if (!DriveBackwardsIfStuck || Layer.value == (Layer.value | 1 << collision.gameObject.layer) || collision.isTrigger)
            return;

        //If we are into a collision driveback, else do a delayed backoff
        if (OnCollision)
            StartDrivingBack();
        else
            _drivingBackDelay = DOVirtual.DelayedCall(DriveBackwardsTime, ResetDrivingBack);
    }

    protected void OnCollisionBack(Collider collision, bool OnCollision)
    {
        if (!DriveBackwardsIfStuck || Layer.value == (Layer.value | 1 << collision.gameObject.layer))
            return;

        if (OnCollision)
            ResetDrivingBack();
    }

    protected void StartDrivingBack()
    {
        ReverseThrottle = true;
        ReverseSteering = true;
        Drivebackwards = true;
    }

    protected void ResetDrivingBack()
    {
        ReverseThrottle = false;
        ReverseSteering = false;
        Drivebackwards = false;

        if (_drivingBackDelay != null)
            _drivingBackDelay.Kill();
    }

    public void SetNavAgentPriority(int prio)
    {
        Navigator.avoidancePriority = prio;
    }

    public void ResetTank()
    {
        VehicleController.throttleInput = 0;
        VehicleController.brakeInput = 1;
    }
}
