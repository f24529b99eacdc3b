using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This is our implementation of RCC camera. Basically when they say "Just inherite or modify my script" they really mean add everyhing I need myself. So thats what I did.
/// </summary>
public partial class GameCamera : RCCCamera
{
    public float offsetRange;
    public float HoriontalSpeed;
    public float VerticalSpeed;
    public float MaxYawAngle;
    public float MinYawAngle;
    public AnimationCurve YawCurve;
    public Slider sensitivitySlider;
    public Camera MinimapCamera;
    private ControlType rotateControlInput;
    private float HorizontalBaseSpeed;
    private float VerticalBaseSpeed;
    private float baseY;
    private float baseHeighOffset;
    private float maxPitch;
    private float curX;
    private float curY;
    private Transform lockTarget;

    public GameCamera()
    {
        offsetRange = 2f;
        rotateControlInput = ControlType.Touch;
        HoriontalSpeed = 5f;
        VerticalSpeed = 1f;
        MaxYawAngle = 20f;
        MinYawAngle = -20f;
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        //I like events so I set up several to handle different things going on in the camera.
        EventManager.OnYAccelerationSet += EventManager_OnYAccelerationSet;
        EventManager.OnXAccelerationChanged += EventManager_OnXAccelerationChanged;
        EventManager.OnYAccelerationChanged += EventManager_OnYAccelerationChanged;
        EventManager.OnRotateControlSetupChanged += SetControlType;
        EventManager.OnRegisterPlayer += RegisterPlayer;
        EventManager.OnTargetLocked += EventManager_OnTargetLocked;
        //This is buitl from a weird ass bug. The camera rotation wasnt right for our game. so we removed b and -0.5f just works.
        baseY = - 0.5f;
        baseHeighOffset = heightOffset;
        //We cant look past this amount
        maxPitch = baseHeighOffset + (offsetRange * 2);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        EventManager.OnYAccelerationSet -= EventManager_OnYAccelerationSet;
        EventManager.OnXAccelerationChanged -= EventManager_OnXAccelerationChanged;
        EventManager.OnYAccelerationChanged -= EventManager_OnYAccelerationChanged;
        EventManager.OnRotateControlSetupChanged -= SetControlType;
        EventManager.OnRegisterPlayer -= RegisterPlayer;
        EventManager.OnTargetLocked -= EventManager_OnTargetLocked;
    }

    // Use this for initialization
    protected override void Start()
    {
        base.Start();
        //We store the base speeds so the sensitivity can scale them.
        HorizontalBaseSpeed = HoriontalSpeed;
        VerticalBaseSpeed = VerticalSpeed;
        //We check if we have a saved sensitivity.
        if (PlayerPrefs.GetFloat("Sensitivity") == 0) PlayerPrefs.SetFloat("Sensitivity", 1);
        else
        {
            //if we do then we just set it to whatever it was before.
            sensitivitySlider.value = PlayerPrefs.GetFloat("Sensitivity");
            ChangeSensitivity(PlayerPrefs.GetFloat("Sensitivity"));
        }
        EventManager.GetCameraControl(SetControlType);
    }
    /// <summary>
    /// Locks the camera onto the root of the target, or unlocks it when there is no target.
    /// </summary>
    /// <param name="item"></param>
    void EventManager_OnTargetLocked(Transform item)
    {
        if (item != null)
        {
            if (lockTarget != item.root)
            {
                lockTarget = item.root;
                lastYaw = yaw;
            }
        }
        else
        {
            //Unlock as needed
            lockTarget = null;
            yaw = transform.localEulerAngles.y;
        }
    }

    protected override void Update()
    {

        base.Update();

        var x = curX;
        //We grab our horizontal input. We use our own curve object to determine the velocity of your camera.
        var s = Mathf.Sign(x);
        float camSpeed = YawCurve.Evaluate(x * s);

        //We use our own speed setting here.
        var speed = HoriontalSpeed;
        var xrot = camSpeed * s * speed;
        //We rotate the camera according to the values.
        yaw += xrot;
        //We let everyone know about the new yaw.
        EventManager.CameraYawChanged(transform.eulerAngles.y);

        //We determine the rotation speed based on the type of input.
        float inrot = 0;
        float sensitivity = 0;
        //There are two types of controls. You either move the phone or you drag with your finger. This changes the delta value depending on what we are doing.
        //This allows for mirrored movement.
        switch (rotateControlInput)
        {
            case ControlType.Tilt:
                inrot = curY + 1;
                sensitivity = 0.4f;
                var ins = Mathf.Clamp((inrot / sensitivity) - 1, -sensitivity, sensitivity);
                s = Mathf.Sign(ins);
                inrot = YawCurve.Evaluate(ins * s);
                break;
            case ControlType.Touch:
                inrot = curY;
                s = Mathf.Sign(inrot);
                inrot = -YawCurve.Evaluate(inrot * s);
                break;
        }

        //We change our pitch, scaled by the vertical speed. Alongside a clamp so we dont go too far down or up.
        CurrentMovementRotation.x += (inrot * s * VerticalSpeed);
        CurrentMovementRotation.x = Mathf.Clamp(CurrentMovementRotation.x, MinYawAngle, MaxYawAngle);
        EventManager.CameraPitchChanged(CurrentMovementRotation.x);

        //As long as we have a minimap camera we move it to follow the player.
        if (MinimapCamera != null && playerCar != null)
            MinimapCamera.transform.position = new Vector3(playerCar.transform.position.x, MinimapCamera.transform.position.y, playerCar.transform.position.z);
    }

    /// <summary>
    /// This simply decides which type of logic (for locking on or not locking on) you are using.
    /// </summary>
    protected override void DoLogic()
    {
        if (lockTarget)
        {
            base.DoLockLogic();
        }
        else
        {
            base.DoLogic();
        }
    }

    //These below are all event handlers.
    void SetControlType(int control)
    {
        rotateControlInput = (ControlType)control;

    }
    void EventManager_OnYAccelerationSet(float input)
    {
        baseY = Mathf.Round(input * 10) / 10f;
    }
    void EventManager_OnXAccelerationChanged(float input)
    {
        curX = Mathf.Round(input * 100) / 100f;
    }
    void EventManager_OnYAccelerationChanged(float input)
    {
        curY = Mathf.Round(input * 100) / 100f;
    }

    //When we create the level we tell the camera which object to focus on.
    void RegisterPlayer(Transform playerTransform)
    {
        playerCar = playerTransform;
        playerRigid = playerTransform.GetComponent<Rigidbody>();
        yaw = playerCar.transform.eulerAngles.y;
        ForceSnap();
    }

    /// <summary>
    /// Changes the sensitivity.
    /// </summary>
    /// <param name="value">Value.</param>
    public void ChangeSensitivity(float value)
    {
        HoriontalSpeed = HorizontalBaseSpeed * value;
        VerticalSpeed = VerticalBaseSpeed * value;
        PlayerPrefs.SetFloat("Sensitivity", value);
    }
}
