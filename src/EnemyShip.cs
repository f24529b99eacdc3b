using UnityEngine;

public class EnemyShip : CharacterShip
{
    #region Design Pattern
    public EnemyShip() : base()
    {
    }
    #endregion

    #region Main Methods
    // Start is called before the first frame update
    protected override void Start()
    {
        base.Start();

        // Fix that chap's speed
        Navigator.speed = Speed;
    }

    // Update is called once per frame
    protected override void Update()
    {
        base.Update();

        Navigation();

        Navigator.transform.localPosition = Vector3.zero;

        Debug.Log(Navigator.velocity);
    }

    // FixedUpdate is physics related, so update is not appropriate
    protected override void FixedUpdate()
    {

    }
    #endregion

    #region Public Methods
    protected override void Navigation()
    {
        Vector3 targetVelocity = transform.InverseTransformDirection(Navigator.desiredVelocity);

        // get speed from local velocity so we can control th boat in reverse
        float speed = targetVelocity.z;

        // Only change the speed if there is a discrepency in the intended vs actual speeds
        if (speed != currentSpeed)
            currentSpeed = Mathf.Lerp(currentSpeed, speed, Time.deltaTime * Acceleration);

        shipThrottleInput = 0.0f;
        shipBrakeInput = 0.0f;
        shipSteeringInput = Mathf.Clamp(transform.InverseTransformDirection(Navigator.desiredVelocity).x / 10.0f, -1.0f, 1.0f);

        if (targetVelocity.z > 0.0f)
            shipThrottleInput = Mathf.Clamp(Mathf.Abs(transform.InverseTransformDirection(Navigator.desiredVelocity).z) - Mathf.Abs(transform.InverseTransformDirection(Navigator.desiredVelocity).x), 0.0f, 1.0f);
        else
            shipBrakeInput = Mathf.Clamp(Mathf.Abs(transform.InverseTransformDirection(Navigator.desiredVelocity).z) - Mathf.Abs(transform.InverseTransformDirection(Navigator.desiredVelocity).x), 0.0f, 1.0f);

        // if the rotation is different then individually rotate the character
        if (targetVelocity.x != currentRotation)
            currentRotation = Mathf.Lerp(currentRotation, targetVelocity.x, Time.deltaTime * RotationSpeed);
    }
    #endregion
}
