/*
 * Turns touch buttons, device tilt and, in the editor, keyboard axes into throttle, brake,
 * steering and tilt values, and sends them through EventManager every frame. UI buttons set the
 * pressed flags through the Toggle methods. Update reads those flags and uses the Vertical or
 * Horizontal axis only in the editor and only when the matching button is not held. Setup events
 * choose which throttle control is shown and whether tilt or the touch screen drives rotation.
 */
using UnityEngine;
using UnityEngine.UI;


public partial class InputManager : MonoBehaviour
{
    public GameObject[] ThrottleControls;
    public GameObject TouchControlsScreen;
    public float TiltSpeedX = 1f;
    public float TiltSpeedY = 1f;

    private ControlType rotateControlInput;
    private bool _PressedThrottle;
    private bool _PressedBrake;
    private bool _PressedRight;
    private bool _PressedLeft;

    protected void Awake()
    {
        EventManager.OnMovementSetupChanged += OnMovementSetupChanged;
        // Hands the handler to EventManager to fetch the current movement setting, in addition to
        // listening for later changes.
        EventManager.GetMovementControl(OnMovementSetupChanged);
    }

    protected void OnMovementSetupChanged(int index)
    {
        if(ThrottleControls==null) return;

        // An out-of-range index is clamped: with three controls, 5 selects index 2 and -1 selects
        // index 0.
        index = Mathf.Clamp(index, 0, ThrottleControls.Length-1);

        for(int i=0;i<ThrottleControls.Length;i++)
        {
            ThrottleControls[i].SetActive(false);
            ThrottleControls[i].SetActive(index==i);
        }
    }

    protected void OnDestroy()
    {
        EventManager.OnMovementSetupChanged -= OnMovementSetupChanged;
    }

    void OnEnable()
    {
        EventManager.GetMovementControl(OnMovementSetupChanged);
        EventManager.OnRotateControlSetupChanged += SetControlType;
    }

    void OnDisable()
    {
        EventManager.OnRotateControlSetupChanged -= SetControlType;
        // Sending zeros on disable means listeners do not keep the last throttle, brake and
        // steering values.
        EventManager.UpdateThrottleInput(0);
        EventManager.UpdateBrakeInput(0);
        EventManager.UpdateSteeringInput(0);
    }


    void Start()
    {
        EventManager.GetCameraControl(SetControlType);
    }

    void Update()
    {
        // Tilt movement
        if(rotateControlInput == ControlType.Tilt)
        {

            Vector3 tilt = Vector3.zero;

            tilt.x = Input.acceleration.x;
            tilt.y = Input.acceleration.y;

            // Only vectors longer than 1 are normalized: (0.9, 0.9) becomes about (0.71, 0.71),
            // while smaller tilts pass through unchanged.
            if(tilt.sqrMagnitude > 1) tilt.Normalize();

            EventManager.UpdateXAcceleration(tilt.x * TiltSpeedX); // Left-Right 
            EventManager.UpdateYAcceleration(tilt.y * TiltSpeedY); // Forward-Backward
        }

        
        float throttle = 0;
        float brake = 0;
        float movement = 0;

        if(_PressedThrottle)
        {
            throttle = 1;
        }
        else if(Application.isEditor)
        {
            throttle = Mathf.Clamp(Input.GetAxis("Vertical"), 0, 1);
        }

        if(_PressedBrake)
        {
            brake = 1;
        }
        else if(Application.isEditor)
        {
            // The Vertical axis is split between the two controls: -0.4 gives brake 0.4 and
            // throttle 0, and 0.6 gives throttle 0.6 and brake 0.
            brake = Mathf.Clamp(Input.GetAxis("Vertical"), -1, 0) * -1;
        }

        if(_PressedRight||_PressedLeft)
        {
            // Holding left and right together gives 1 + -1 = 0.
            movement += (_PressedRight?1:0) + (_PressedLeft?-1:0);
        }
        else if(Application.isEditor)
        {
            movement = Input.GetAxis("Horizontal");
        }

        EventManager.UpdateThrottleInput(throttle); // This controls speed 控制速度
        EventManager.UpdateBrakeInput(brake); //  Backwards control 倒退控制
        
        EventManager.UpdateSteeringInput(movement); // Left-Right 左右控制
    }

    void SetControlType(int control)
    {
        rotateControlInput = (ControlType)control;

        // Only Tilt and Touch change the touch screen's visibility; any other value just sets the
        // mode.
        switch(rotateControlInput)
        {
            case ControlType.Tilt:
                TouchControlsScreen.SetActive(false);
                break;
            case ControlType.Touch:
                TouchControlsScreen.SetActive(true);
                break;
        }
    }

    public void OnSteeringInputChanged(float input)
    {
        EventManager.UpdateSteeringInput(input);
    }

    public void PressFire()
    {
        EventManager.FireInput();
    }

    public void ToggleThrottle(bool state)
    {
        _PressedThrottle = state;
    }

    public void ToggleBrake(bool state)
    {
        _PressedBrake = state;
    }

    public void ToggleRight(bool state)
    {
        _PressedRight = state;
    }

    public void ToggleLeft(bool state)
    {
        _PressedLeft = state;
    }
}
