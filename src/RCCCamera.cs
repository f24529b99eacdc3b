using UnityEngine;

public partial class RCCCamera : MonoBehaviour
{
    public Transform playerCar;
    public Rigidbody playerRigid;
    public Targetting targetting;
    public float distance;
    public float height;
    public float heightOffset;
    public float FieldOfView;
    public float minimumFOV;
    public float maximumFOV;
    public bool useSmoothRotation;
    public float rotationDamping;
    public Vector3 RotationOffset;
    public float ZoomDistance;
    public float HitDistanceDamp;
    public float desiredRotXOffset;
    public LayerMask LayerMask;
    public Vector3 CurrentMovementRotation;
    protected Transform target;
    protected Camera cam;
    protected float yaw;
    protected float lastYaw;
    protected float tiltAngle;
    protected float defaultHeight;
    protected float currentHeight;
    protected float desiredHeight;
    protected float defaultRotXOffset;
    protected float currentRotXOffset;
    protected float currentHitDistance;

    protected virtual void OnEnable()
    {
        EventManager.OnTargetLocked += EventManager_OnTargetLock;
    }

    protected virtual void OnDisable()
    {
        EventManager.OnTargetLocked -= EventManager_OnTargetLock;
    }

    // Use this for initialization
    protected virtual void Start()
    {
        if (!playerRigid)
        {
            Init();
        }
        defaultHeight = currentHeight = targetting.Center.position.y;
        defaultRotXOffset = currentRotXOffset = RotationOffset.x;
        desiredHeight = Screen.height / 2;
        currentHitDistance = distance;
    }

    private void Init()
    {
        if (!playerCar)
        {
            return;
        }
        ForceSnap();
    }

    void EventManager_OnTargetLock(Transform lockedTarget)
    {
        if (lockedTarget)
            target = lockedTarget.root;
        else
            target = null;
    }

    protected virtual void Update()
    {
        if (!playerCar)
            return;

        //This just grabs the car's velocity.
        if (playerRigid != playerCar.GetComponent<Rigidbody>())
            playerRigid = playerCar.GetComponent<Rigidbody>();
        tiltAngle = Mathf.Lerp(tiltAngle, Mathf.Clamp(-playerCar.InverseTransformDirection(playerRigid.velocity).x, -35f, 35f), Time.deltaTime * 2f);

        if (!cam)
        {
            cam = GetComponent<Camera>();
        }

        if (!cam)
        {
            cam = GetComponentInChildren<Camera>();
        }

        if (FieldOfView == 0)
            cam.fieldOfView = Mathf.Lerp(minimumFOV, maximumFOV, ((playerRigid.velocity.magnitude * 3.0f) / 150));
        else
            cam.fieldOfView = FieldOfView;
    }

    //Force the camera to snap behind the player.
    public void ForceSnap()
    {
        if (!playerCar)
        {
            return;
        }

        if (!playerRigid && playerRigid != playerCar.GetComponent<Rigidbody>())
        {
            playerRigid = playerCar.GetComponent<Rigidbody>();
        }
        float smoothness = 0;

        Quaternion currentRotation = Quaternion.Euler(smoothness, playerCar.eulerAngles.y, 0.0f);
        transform.position = playerCar.position;
        transform.position -= currentRotation * Vector3.forward * distance;
        float _height = playerCar.position.y + height;
        transform.position = new Vector3(transform.position.x, _height, transform.position.z);
        transform.LookAt(new Vector3(playerCar.position.x, playerCar.position.y + heightOffset, playerCar.position.z));
        transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 0.0f);
    }

    // Lateupdate is called every frame, if the Behaviour is enabled
    private void LateUpdate()
    {
        //Similar to the target logic, we split to locked and unlocked type decision making here too.
        DoLogic();
    }

    //Normal logic. This is when we just have no target.
    protected virtual void DoLogic()
    {
        if (playerCar == null || playerRigid == null)
            return;

        float wantedPosition = playerCar.position.y + height;
        if (useSmoothRotation)
            rotationDamping = Mathf.Lerp(0.0f, 3.0f, (playerRigid.velocity.magnitude * 3.0f) / 40);
        float wantedRotationAngle = Mathf.LerpAngle(transform.eulerAngles.y, yaw, rotationDamping * Time.deltaTime);
        float currentPosition = wantedPosition;
        Quaternion currentRotation = Quaternion.Euler(0, wantedRotationAngle, 0.0f);
        transform.position = playerCar.position;
        transform.rotation = currentRotation * Quaternion.Euler(RotationOffset) * Quaternion.Euler(CurrentMovementRotation);
        transform.position = new Vector3(transform.position.x, currentPosition, transform.position.z);

        SetCameraNormalPosition(currentRotation);
    }

    //The same as above except we deal with a locked value instead of outside input for the angling.
    protected virtual void DoLockLogic()
    {
        if (playerCar == null || !target || playerRigid == null)
            return;

        var dir = target.position - transform.position;

        var lookrot = Quaternion.LookRotation(dir);
        float wantedRotationAngle = lookrot.eulerAngles.y - (lastYaw - yaw);

        float wantedPosition = playerCar.position.y + height;
        float currentPosition = transform.position.y;
        if (useSmoothRotation)
            rotationDamping = Mathf.Lerp(0.0f, 3.0f, (playerRigid.velocity.magnitude * 3.0f) / 40);
        wantedRotationAngle = Mathf.LerpAngle(transform.eulerAngles.y, wantedRotationAngle, rotationDamping * Time.deltaTime / (ZoomDistance / 1.5f));

        currentPosition = wantedPosition;
        Quaternion currentRotation = Quaternion.Euler(0, wantedRotationAngle, 0.0f);
        transform.position = playerCar.position;
        transform.rotation = currentRotation * Quaternion.Euler(RotationOffset) * Quaternion.Euler(CurrentMovementRotation);
        transform.position = new Vector3(transform.position.x, currentPosition, transform.position.z);
        SetCameraNormalPosition(currentRotation);
    }

    /// <summary>
    /// AAAAH the magic. This actually changes my camera offset based on whether we have zoomed.
    /// This allows us to create a much better aiming experience for the target system we have in here.
    /// The same experience as Gears 1.
    /// </summary>
    /// <param name="_currentRotation"></param>
    private void SetCameraNormalPosition(Quaternion _currentRotation)
    {
        //We inform the targetting system of the camera's current zoom value.
        targetting.ZoomDistance = ZoomDistance;
        //We use this for ensuring walls dont enter our scene (thus the clipping)
        RaycastHit hit;

        //This is mostly so the zoom slows down as it nears the player. So it doesnt get lost.
        var hitDampen = 5f;

        Vector3 Direction;
        float NextRayDistance;
        //if we arent zoomed in we just do default logic.
        if (ZoomDistance == 0)
        {
            currentRotXOffset = Mathf.Lerp(currentRotXOffset, defaultRotXOffset, hitDampen * Time.deltaTime);
            RotationOffset = new Vector3(currentRotXOffset, RotationOffset.y, RotationOffset.z);

            currentHeight = Mathf.Lerp(currentHeight, defaultHeight, hitDampen * Time.deltaTime);
            targetting.Center.position = new Vector3(targetting.Center.position.x, currentHeight);
            targetting.AimCrosshair.position = new Vector3(targetting.Center.position.x, currentHeight);
            EventManager.AimPositionChanged(targetting.AimCrosshair.transform.position);

            Direction = Vector3.Normalize(transform.position - (transform.position + _currentRotation * Vector3.forward * distance));
            NextRayDistance = distance - ZoomDistance;

        }
        else
        {
            //We use dampening based on the zoom amount. Which for us is 3 no matter what. this is configurable.
            hitDampen = HitDistanceDamp * (ZoomDistance / 3f);
            currentRotXOffset = Mathf.Lerp(currentRotXOffset, desiredRotXOffset, hitDampen * Time.deltaTime);
            RotationOffset = new Vector3(currentRotXOffset, RotationOffset.y, RotationOffset.z);

            currentHeight = Mathf.Lerp(currentHeight, desiredHeight, hitDampen * Time.deltaTime);
            targetting.Center.position = new Vector3(targetting.Center.position.x, currentHeight);
            targetting.AimCrosshair.position = new Vector3(targetting.Center.position.x, currentHeight - 1);
            EventManager.AimPositionChanged(targetting.AimCrosshair.transform.position);

            //We check to see if the player ISNT looking at whateever we are supposed to be looking at. So when the player can still see a wall but it shouldnt be viewed.
            Direction = Vector3.Normalize(_currentRotation * Vector3.forward * ZoomDistance);
            //As our zoom is a position now. We cant zoom beyond it. So we need to check weather we have collided with a wall within it. if so then we reposition to its physical zoom.
            NextRayDistance = ZoomDistance - 4.5f; //We adjust it to a good amount AND it needs a bit of 0 on offset so that it doesnt go INSIDE the player while zoomed

        }
        if (Physics.Raycast(transform.position, Direction, out hit, NextRayDistance, LayerMask))
            currentHitDistance = ZoomDistance > 0 ? -hit.distance + 1 : hit.distance - 1; // We use hits for wall clips when zooming that should also take precedent over camera zooming.
        else
            currentHitDistance = Mathf.Lerp(currentHitDistance, (distance - ZoomDistance), hitDampen * Time.deltaTime);

        transform.position -= _currentRotation * Vector3.forward * currentHitDistance;
    }
}
