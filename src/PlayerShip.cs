using UnityEngine;

public partial class PlayerShip : CharacterShip
{
    public float MaxSideBank;
    public float MaxForwardBank;
    public float ForwardBankSpeed;
    public float SideBankSpeed;
    public AnimationCurve BankCurve;
    public Transform ShipObject;

    private EVP.VehicleController edyController;
    private float forwardBankDir;
    private float currentSideBank;
    private float currentForwardBank;
    private float currentBuoyancy;

    public PlayerShip()
    {
        MaxSideBank = 10;
        MaxForwardBank = 3;
        ForwardBankSpeed = 1;
        SideBankSpeed = 10;
        forwardBankDir = 1;
    }
    public override bool IsPlayerController
    {
        get 
        {
            return true;
        }
    }
    protected override void OnEnable()
    {
        base.OnEnable();

        edyController = GetComponent<EVP.VehicleController>();
        EventManager.OnBrakeInputChanged += EventManager_OnBrakeInputChanged;
        EventManager.OnSteeringInputChanged += EventManager_OnSteeringInputChanged;
        EventManager.OnThrottleInputChanged += EventManager_OnThrottleInputChanged;
    }

    protected override void Update()
    {
        base.Update();
    }

    protected override void Start()
    {
        base.Start();
        EventManager.RegisterPlayer(transform);
    }

    private void Bank()
    {
        float sideBank = 10f * -steerInput;

        if (sideBank != currentSideBank)
        {
            float spd = Mathf.Abs(sideBank) > Mathf.Abs(currentSideBank) ? SideBankSpeed : SideBankSpeed * 5f;
            currentSideBank = Mathf.MoveTowards(currentSideBank, sideBank, Time.deltaTime * spd); //makes sure the view is not to rotated the left and right
        }
        float maxSpeedOrZero = 0.3f + Mathf.Clamp01(Mathf.Abs(currentSpeed) / Speed);

        float bankSpeed = ForwardBankSpeed * maxSpeedOrZero;
        float forwardBank = MaxForwardBank * forwardBankDir * maxSpeedOrZero;

        if (forwardBank != currentForwardBank)
            currentForwardBank = Mathf.MoveTowards(currentForwardBank, forwardBank, Time.deltaTime * maxSpeedOrZero * bankSpeed);
        else
            forwardBankDir *= -1;

        float buoyancy = 0.5f * forwardBankDir * maxSpeedOrZero;
        if (buoyancy != currentBuoyancy)
            currentBuoyancy = Mathf.MoveTowards(currentBuoyancy, buoyancy, Time.deltaTime * bankSpeed * maxSpeedOrZero * 0.5f);

        float forwardBankMod = BankCurve.Evaluate(Mathf.Abs(currentForwardBank / forwardBank));

        ShipObject.transform.localEulerAngles = new Vector3(forwardBankMod * currentForwardBank, ShipObject.transform.localEulerAngles.y, currentSideBank);
        ShipObject.transform.localPosition = new Vector3(ShipObject.transform.localPosition.x, forwardBankMod * currentBuoyancy, ShipObject.transform.localPosition.z);
    }
	private void EventManager_OnThrottleInputChanged(float input)
	{
		throttleInput = Mathf.Clamp01(throttleInput + input);
	}
	private void EventManager_OnBrakeInputChanged(float input)
	{
		brakeInput = Mathf.Clamp01(brakeInput + input);
	}
	private void EventManager_OnSteeringInputChanged(float input)
	{
		steerInput = Mathf.Clamp(steerInput + input,-1,1);
	}
}
