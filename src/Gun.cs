/*
 * Aims and fires one turret. Aiming calls only set a desired yaw and pitch and whether that
 * heading is inside the allowed arc. Update then turns the turret and its Barrel toward those
 * angles at RotateSpeedY and RotateSpeedX, or back to the start yaw and zero pitch when the
 * heading is out of reach. Only the player's gun keeps its EventManager handlers: camera pitch
 * drives the barrel, and a locked target makes aiming face that target directly.
 */
using System;
using DG.Tweening;
using UnityEngine;
using TelveVan.BoundsBox;

public partial class Gun : MonoBehaviour
{
    public Transform Barrel;
    public Transform[] FirePositions;
    public ParticleSystem[] MuzzleFlashes;
    public GameObject RecoilObject;
    public float KickAmount;
    public float RotateSpeedY;
    public float RotateSpeedX;
    public Vector2 PitchLimit;
    public float MinYaw;
    public float MaxYaw;
    public bool HasRotationLimit;
    public Vector2 RotationLimit;
    public bool DoDebug;
    [SerializeField] private bool _canPitch = true;
    [SerializeField] private bool _canLock;
    private float desiredY;
    private float desiredX;
    private float startY;
    private bool inverted;
    private bool canAttackAngle = true;
    private bool canRotate = true;
    private bool isPlayer;
    private float lastAttackTime;
    private Transform parent;
    private Transform lockedTarget;
    private Tween recoilTween;

    public bool CanPitch
    {
        get => _canPitch;
        set => _canPitch = value;
    }

    public bool CanLock
    {
        get => _canLock;
        set => _canLock = value;
    }

    void OnEnable()
    {
        // Before Start it is not known whose gun this is; after it, only the player's listens.
        if (isPlayer || parent == null)
        {
            EventManager.OnCameraPitchChanged += EventManager_OnCameraPitchChanged;
            EventManager.OnTargetChanged += EventManager_OnTargetChanged;
            if (CanLock)
                EventManager.OnTargetLocked += EventManager_OnTargetLocked;
        }
        // A missing Barrel turns pitch off, so the paths guarded by CanPitch leave the barrel
        // alone.
        if (Barrel == null)
            CanPitch = false;
    }

    private void OnDisable()
    {
        if (isPlayer || parent == null)
        {
            EventManager.OnCameraPitchChanged -= EventManager_OnCameraPitchChanged;
            EventManager.OnTargetChanged -= EventManager_OnTargetChanged;
            if (CanLock)
                EventManager.OnTargetLocked -= EventManager_OnTargetLocked;
        }
    }

    void EventManager_OnTargetChanged(Transform target)
    {
    }

    void EventManager_OnTargetLocked(Transform target)
    {
        // Any non-null lock stops Rotate from setting angles and sends it to LookAtTarget instead.
        // On release, the current angles become the desired and start angles, so the turret holds
        // where it is.
        canRotate = target == null;
        lockedTarget = target;
        if (target == null)
        {
            desiredY = transform.localEulerAngles.y;
            desiredX = transform.localEulerAngles.x;
            startY = transform.localEulerAngles.y;
            canAttackAngle = true;
        }

    }

    void EventManager_OnCameraPitchChanged(float item)
    {
        // A PitchLimit of zero means no pitch range. The camera value maps to a fraction: 0 gives
        // 0.5, -7.5 gives 1 (PitchLimit.y) and 7.5 gives 0 (PitchLimit.x).
        if (CanPitch && PitchLimit != Vector2.zero)
            DoPitch(-item / 15f + 0.5f);
    }

    void Start()
    {
        desiredY = transform.localEulerAngles.y;
        parent = transform.root;
        Transform player = EventManager.RequestPlayer();
        // If no player is reported, the gun is treated as the player's.
        if (player != null && parent != player)
        {
            isPlayer = false;
            EventManager.OnCameraPitchChanged -= EventManager_OnCameraPitchChanged;
            EventManager.OnTargetChanged -= EventManager_OnTargetChanged;
            EventManager.OnTargetLocked -= EventManager_OnTargetLocked;
        }
        else
        {
            isPlayer = true;
        }
    }

    void Update()
    {
        float yAngle = 0;
        float x = 0;
        if (canAttackAngle)
        {
            // MoveTowardsAngle takes the short way round 360 and caps each frame's step at speed ×
            // deltaTime.
            yAngle = Mathf.MoveTowardsAngle(transform.localEulerAngles.y, desiredY, RotateSpeedY * Time.deltaTime);

            if (CanPitch)
                x = Mathf.MoveTowardsAngle(Barrel.transform.localEulerAngles.x, desiredX, RotateSpeedX * Time.deltaTime);
            
        }
        else
        {
            //reset
            yAngle = Mathf.MoveTowardsAngle(transform.localEulerAngles.y, startY, 150 * Time.deltaTime);

            if (CanPitch)
                x = Mathf.MoveTowardsAngle(Barrel.transform.localEulerAngles.x, 0, RotateSpeedX * Time.deltaTime);
        }

        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, yAngle, transform.localEulerAngles.z);
        if (CanPitch)
            Barrel.transform.localEulerAngles = new Vector3(x, Barrel.transform.localEulerAngles.y, Barrel.transform.localEulerAngles.z);
    }

    public bool CanAttack(float fireRate)
    {
        // Checking also claims the shot: with lastAttackTime 2 and fireRate 0.5 it is true only
        // after 2.5 s, and then the time resets to now, so call it once per shot.
        var result = canAttackAngle && (lastAttackTime + fireRate) < Time.time;
        if (DoDebug)
        {
            Debug.Log("Can attack angle is: " + canAttackAngle);
            Debug.Log("fire time is: " + ((lastAttackTime + fireRate) < Time.time));
        }

        if (result)
            lastAttackTime = Time.time;
        return result;
    }

    public void Fire()
    {
        // Cancelling the pending DisableFX keeps the flashes visible until 1 s after the latest
        // shot.
        CancelInvoke("DisableFX");
        for (int i = 0; i < MuzzleFlashes.Length; i++)
        {
            MuzzleFlashes[i].gameObject.SetActive(true);
            MuzzleFlashes[i].Play();
        }

        Invoke("DisableFX", 1f);
        if (RecoilObject != null)
        {
            if (recoilTween != null)
                recoilTween.Kill();
            // The running tween is killed and Z is snapped to 0, so each kick starts from rest.
            // The kick goes out to KickAmount in 0.2 s, and RecoilComplete brings it back over 1
            // s.
            RecoilObject.transform.localPosition = new Vector3(RecoilObject.transform.localPosition.x, RecoilObject.transform.localPosition.y, 0);
            recoilTween = RecoilObject.transform.DOLocalMoveZ(KickAmount, 0.2f).OnComplete(RecoilComplete);
        }
    }

    private void RecoilComplete()
    {
        recoilTween = RecoilObject.transform.DOLocalMoveZ(0, 1f);
    }

    private void DisableFX()
    {
        for (int i = 0; i < MuzzleFlashes.Length; i++)
        {
            MuzzleFlashes[i].gameObject.SetActive(false);
        }
    }

    public void SetRotationLimit(Vector2 limit)
    {
        startY = transform.localEulerAngles.y;
        // Limits are offsets from the current yaw. With startY 90 and limit (-45, 45) the arc is
        // (45, 135). A lower bound below 0 becomes 360 + it, so startY 0 with (-45, 45) gives (315,
        // 45), which is inverted because the arc crosses 0, as does startY 5 with (-45, 45).
        float xLimit = startY + limit.x >= 0 ? startY + limit.x : 360 + startY + limit.x;
        RotationLimit = new Vector2(xLimit, (startY + limit.y));
        inverted = RotationLimit.x > RotationLimit.y;
        if (DoDebug)
        {
            Debug.Log("Set Rotation limit on: " + gameObject.name);
            Debug.Log("Approximately 0 is: " + Mathf.Approximately(0, startY));
            Debug.Log("Start Y is: " + startY);
            Debug.Log("X limit is: " + xLimit);
            Debug.Log("Rotation limit is: " + RotationLimit);
        }


    }

    /// <summary>
    /// 依照角度旋轉（瞄準）
    /// </summary>
    /// <param name="angle"></param>
    public void Rotate(float angle)
    {
        if (canRotate)
        {
            var newAngle = 0f;
            if (HasRotationLimit)
            {
                newAngle = angle - parent.eulerAngles.y;
                // Moves the vehicle-relative heading above 0, so a heading of 0 becomes 360.
                if (newAngle <= 0) newAngle += 360;
                if (inverted)
                {
                    // An inverted arc has two pieces, RotationLimit.x to 360 and 0 to
                    // RotationLimit.y, and headings in the gap clamp to RotationLimit.y; with
                    // (315, 45), a heading of 200 clamps to 45.
                    if (newAngle > RotationLimit.x)
                    {
                        desiredY = Mathf.Clamp(newAngle, RotationLimit.x, 360);
                        // The bounds are exclusive, so a heading clamped onto an edge counts as
                        // out of reach and Update swings back to startY.
                        canAttackAngle = desiredY > RotationLimit.x && desiredY < 360;
                    }
                    else
                    {
                        desiredY = Mathf.Clamp(newAngle, 0, RotationLimit.y);
                        canAttackAngle = desiredY > 0 && desiredY < RotationLimit.y;
                    }
                    
                }
                else
                {
                    desiredY = Mathf.Clamp(newAngle, RotationLimit.x, RotationLimit.y);
                    canAttackAngle = desiredY > RotationLimit.x && desiredY < RotationLimit.y;
                }
            }
            else
            {
                if (!parent)
                {
                    parent = transform.root;
                }

                // Without a limit, every heading is accepted and always counts as in reach.
                newAngle = angle - parent.eulerAngles.y;
                desiredY = newAngle;
                canAttackAngle = true;
            }

        }
        else
        {
            LookAtTarget();
        }

    }

    /// <summary>
    /// 向旋轉值旋轉（瞄準）
    /// </summary>
    /// <param name="rotation"></param>
    /// <param name="localRotation"></param>
    public bool Rotate(Quaternion rotation, bool localRotation = false)
    {
        if (canRotate)
        {
            if (!parent)
            {
                parent = transform.root;
            }
            var euler = rotation.eulerAngles;
            if (localRotation)
            {
                desiredY = euler.y;
                desiredX = euler.x;
            }
            else
            {
                desiredY = euler.y - parent.eulerAngles.y;
                // Pitch is the arcsine, in degrees, of how far the turret's current forward lies
                // along the aim rotation's up axis, clamped to MinYaw..MaxYaw.
                float asin = Mathf.Asin(Vector3.Dot(transform.forward, rotation * Vector3.up)) * Mathf.Rad2Deg;
                desiredX = Mathf.Clamp(asin, MinYaw, MaxYaw);
            }
            canAttackAngle = true;
        }
        else
        {
            LookAtTarget();
        }

        
        // True when the current forward is within about 18 degrees of the aim (cosine 0.95),
        // measured before Update has turned the turret this frame.
        return Vector3.Dot(rotation * Vector3.forward, transform.forward) > 0.95f;
    }

    public void DoPitch(float pitch)
    {
        float yCam = Mathf.Lerp(PitchLimit.x, PitchLimit.y, pitch);
        Barrel.transform.localEulerAngles = new Vector3(yCam, Barrel.transform.localEulerAngles.y, Barrel.transform.localEulerAngles.z);
    }

    public bool LockOnTarget(Transform target)
    {
        if(target == null)
            return false;
        var bounds = target.GetComponent<BoundsBox>();
        // Aims at the point of the target's BoundsBox nearest the first fire position, or else at
        // its pivot; FirePositions needs at least one entry.
        var targetPosition = bounds != null ? bounds.ClosestPoint(FirePositions[0].position) : target.position;
        Vector3 dirToTarget = Vector3.Normalize(targetPosition - transform.position);
        return Rotate(Quaternion.LookRotation(dirToTarget));
    }

    public bool CanHitTarget(Transform target, LayerMask layerMask)
    {
        var bounds = target.GetComponent<BoundsBox>();
        Vector3 startPos = FirePositions[0].position;
        Vector3 targetPos = bounds != null ? bounds.ClosestPoint(FirePositions[0].position) : target.position;
        // Five extra units carry the ray past the nearest bounds point into the collider. Only a
        // hit on the target's own transform counts, so a collider on a child of the target reads
        // as blocked.
        float length = Vector3.Distance(targetPos, startPos) + 5;
        Vector3 dir = Vector3.Normalize(targetPos - startPos);
        if (Physics.Raycast(startPos, dir, out var hit, length, layerMask))
        {
            if (hit.transform == target)
            {
                Debug.DrawLine(startPos, hit.point, Color.green);
                return true;
            }

            Debug.DrawLine(startPos, hit.point, Color.blue);
        }
        else
            Debug.DrawRay(startPos, dir * length, Color.red);

        return false;
    }

    private void LookAtTarget()
    {
        if (lockedTarget && CanLock)
            {
                Vector3 dirToTarget = lockedTarget.position - transform.position;
                // Slerp clamps its factor to 1, and Time.deltaTime × 150 reaches 1 at a 1/150 s
                // frame, so at 60 fps the turret faces the target outright.
                Quaternion lookRotation = (Quaternion.LookRotation(dirToTarget));

                //smoothly interpolate from current to target look direction
                transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * 150f);
                // Syncing desiredY stops Update from pulling the yaw back to the old heading.
                desiredY = transform.localEulerAngles.y;
            }
    }

    
}
