using UnityEngine;

public partial class Ship : MonoBehaviour
{
    public float Speed;
    public float Acceleration;
    public float RotationSpeed;
    protected float currentSpeed;
    protected float currentRotation;
    protected float speedIncrease;
    protected float steerInput;
    protected float throttleInput;
    protected float brakeInput;

    #region Public Propterties
    public Rigidbody Rigidbody { get; protected set; }
    public float ShipSize { get; protected set; }
    public float CurrentSpeed => currentSpeed;
    #endregion

    #region Main Methods
    protected virtual void OnEnable()
    {
        Rigidbody = GetComponent<Rigidbody>();
    }

    // when the script disables while playing
    protected virtual void OnDisable()
    {
    }

    // Start is called before the first frame update
    protected virtual void Start()
    {
    }

    // Update is called once per frame
    protected virtual void Update()
    {
    }

    // FixedUpdate is physics related, so update is not appropriate
    protected virtual void FixedUpdate()
    {
    }
    #endregion

    #region Public Methods
    protected void IncreaseSpeed(float amount, float time)
    {
        speedIncrease = amount;
        Invoke("ResetSpeed", time);
    }

    private void ResetSpeed()
    {
        speedIncrease = 0f;
    }

    protected virtual void Navigation()
    {
        // get the speed, if engine is off then the speed should be zero
        float newSpeed = (Speed + speedIncrease) * (throttleInput + -brakeInput);

        // Only change the speed if there is a discrepency in the intended vs actual speeds
        if (currentSpeed != newSpeed)
        {
            // set up default acceleration
            float acceleration = Acceleration;

            // keep the current speed if the boat has no brake input but is slowing down
            if (currentSpeed > newSpeed && brakeInput == 0.0f)
                acceleration = 0.0f;

            currentSpeed = Mathf.MoveTowards(currentSpeed, newSpeed, Time.deltaTime * acceleration);

            OnSpeedChanged();
        }

        // calculate the throttle dependent on speed and possibly engine speed
        float throttle = currentSpeed / Speed;

        // create a dampener that slows down rotation at lower speeds
        float dampener = Mathf.Clamp01(0.4f + Mathf.Abs(throttle));

        // control the forward direction of the vehicle by checking
        // whether the vehicle is travelling backwards or forwards
        float newRotation = (throttle != 0.0f ? Mathf.Sign(throttle) : -1.0f) * RotationSpeed * steerInput * dampener;

        // if the rotation is different then individually rotate the character
        if (newRotation != currentRotation)
            currentRotation = Mathf.MoveTowards(currentRotation, newRotation, Time.deltaTime * RotationSpeed);

        // get rotation increase
        Vector3 rotationSpeed = Vector3.up * Time.deltaTime * currentRotation;

        // rotate the actual character
        transform.Rotate(rotationSpeed);

        // zero player input
        steerInput = 0;
        throttleInput = 0;
        brakeInput = 0;
    }

    protected virtual void OnSpeedChanged()
    {
    }

    public void SetShipSize(float size)
    {
        ShipSize = size;
        EventManager.RegisterShipSize(transform, ShipSize);
    }
    #endregion
}
