/*
 * Each physics step casts a ray from the main camera through the screen point of Center, and the
 * root of whatever it hits becomes the current target. That hit sets the crosshair and health bar
 * colours, fills the nametag from ship data, and can lock onto a living non-ally. Update then
 * keeps the health bar above the target on screen and calls ResetTarget when the target dies,
 * leaves lockonRange, or, while unzoomed, drifts too far from the center. Lock state reaches the
 * camera through EventManager.TargetLocked, and other code can ask for the crosshair position or
 * the current target through callback events.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Our Complete target lockon/finding script.
/// </summary>
public partial class Targetting : MonoBehaviour
{
    public RectTransform AimCrosshair;
    public Transform Center;
    public RectTransform TargetHealth;
    public Image HealthBar;
    public Text Name;
    public LayerMask TargetLayer;
    public float targetHealthOffset;
    public bool UseLockOn;
    /// <summary>
    /// The camera writes this every frame; zero means not zoomed, which enables the drift reset in
    /// Update and switches the health bar offset formula.
    /// </summary>
    public float ZoomDistance;
    public CameraZoom.ZoomType zoomType;

    private Camera mainCam;
    private Image aim;
    private Transform curTarget;
    private Health curHealth;
    private Transform lookatTarget;
    private Vector3 PreviousAimCrosshairPos;
    /// <summary>
    /// Set only by LockAim and cleared only by ResetTarget, so later hits on other living enemies
    /// do not re-lock until a reset.
    /// </summary>
    private bool locked;
    private float distance;
    private float targetSize;
    /// <summary>
    /// Used both as the ray length in FixedUpdate and, squared, as the distance limit in Update.
    /// </summary>
    private float lockonRange;
    private float stickyTargetAmount;

    //We check autoaim state
    private void Toggle(bool _toggle)
    {
        // Turning lock-on off clears the look target and broadcasts a null lock, but leaves
        // curTarget and locked untouched.
        UseLockOn = _toggle;
        if (!_toggle)
        {
            lookatTarget = null;
            EventManager.TargetLocked(null);
        }
    }

    private void OnEnable()
    {
        //set aiming state.
        Toggle(Account.Instance.AutoAim);

        EventManager.OnToggleTargeting += Toggle;
        EventManager.OnRequestTargettingLocation += EventManager_OnRequestTargettingLocation;
        EventManager.OnRequestTarget += EventManager_OnRequestTarget;
        TargetHealth.gameObject.SetActive(false);
        // Seeds the stored crosshair point so the first drift check in Update compares against a
        // real screen position.
        PreviousAimCrosshairPos = AimCrosshair.transform.position;
    }

    private void OnDisable()
    {
        EventManager.OnToggleTargeting -= Toggle;
        EventManager.OnRequestTargettingLocation -= EventManager_OnRequestTargettingLocation;
        EventManager.OnRequestTarget -= EventManager_OnRequestTarget;
    }

    private void Start()
    {
        //// Set our toggle state
        Toggle(Account.Instance.AutoAim);

        mainCam = Camera.main;
        aim = AimCrosshair.GetComponent<Image>();

        //We use difficutly level to determine how close the enemies must be for the automatic lock.
        var diff = LoadInScenes.Instance.Difficulty;
        // Higher difficulty shrinks both values, for example difficulty 0 gives 500 and 200,
        // difficulty 1 gives 300 and 150, and difficulty 2 gives 100 and 100.
        stickyTargetAmount = 500 - (diff * 200);
        lockonRange = 200 - (diff * 50);
    }

    void EventManager_OnRequestTargettingLocation(Action<Vector2> callback)
    {
        callback(AimCrosshair.transform.position);
    }

    void EventManager_OnRequestTarget(Action<Transform> callback)
    {
        callback(curTarget);
    }


    void FixedUpdate()
    {
        // Center's position is read as a screen point, and the camera moves its height when
        // zooming, so the ray follows the drawn center marker.
        var ray = mainCam.ScreenPointToRay(Center.transform.position);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, lockonRange, TargetLayer))
        {
            // Taking the root maps any child collider to its whole object, matching the camera,
            // which also locks onto the root.
            curTarget = hit.collider.transform.root;
            //We need to get the ship data in order to set up the nametag of the object we are looking at.
            CharacterShip ship = curTarget.GetComponent<CharacterShip>();
            if (ship != null)
            {
                // targetSize is written only here and by the fallback below, so a hit without
                // CharacterShip keeps the previous target's size.
                targetSize = ship.ShipSize;
                if (ship.Data != null)
                {
                    Name.gameObject.SetActive(true);
                    //We then set up the nametag with that info.
                    Name.text = ship.Data.UIFriendlyName;
                    //Localized display names.
                    if (Name.text == "Panzer III")
                        Name.text = "铠装坦克 III";
                    else if (Name.text == "T-34/76")
                        Name.text = "坦克34/76";
                    else if (Name.text == "M4 Easy Eight")
                        Name.text = "坦克一4";
                    else if (Name.text == "Cromwell")
                        Name.text = "克伦威尔";
                    else if (Name.text == "T-34/85")
                        Name.text = "坦克34/85";
                    else if (Name.text == "M4 Sherman")
                        Name.text = "谢尔曼";
                    else if (Name.text == "KV-1")
                        Name.text = "坦克一1";
                    else if (Name.text == "Panther")
                        Name.text = "铠装坦克";
                    else if (Name.text == "Panther II")
                        Name.text = "铠装坦克 II";
                    else if (Name.text == "Crocodile Flametank")
                        Name.text = "鳄鱼号";
                    else if (Name.text == "Tiger")
                        Name.text = "泰格号";
                    else if (Name.text == "M24 Chaffee")
                        Name.text = "查菲号";
                    else if (Name.text == "Panzer IV")
                        Name.text = "铠装坦克 IV";
                    else if (Name.text == "Anti-Tank Gun")
                        Name.text = "安特坦克";
                    else if (Name.text == "Anti-Air Gun")
                        Name.text = "防空枪支";
                    else if (Name.text == "Truck")
                        Name.text = "运输坦克";
                }
                else
                    Name.gameObject.SetActive(false);
            }
            //This is a makeshift default value in the case that the ship prefab doesnt have a targetSize.
            if (targetSize == 0)
                targetSize = 25f;
            // Only the root is searched here; a Health found through the parent search below never
            // lands in curHealth, and Update resets such a target on its next frame.
            curHealth = curTarget.GetComponent<Health>();
            //if the thing we looked at has health, show the health bar.
            if (curHealth != null)
            {
                TargetHealth.gameObject.SetActive(true);
            }
            //Compare layers so that we know whom to lock onto.
            if (hit.collider.gameObject.layer == LayerMask.NameToLayer("Ally"))
            {
                // Allies turn green and are never locked, but they still become curTarget and are
                // still broadcast through TargetChanged when lock-on is on.
                aim.color = Color.green;
                HealthBar.color = Color.green;
            }
            else
            {
                Health health = curHealth;
                if (health == null)
                {
                    health = hit.collider.gameObject.GetComponentInParent<Health>();
                }

                if (health != null)
                {
                    if (health.IsAlive())
                    {
                        aim.color = Color.red;
                        HealthBar.color = Color.red;

                        //We only lock on when we are not already locked onto something.
                        if (!locked)
                        {
                            LockAim(health.transform);
                        }
                    }
                    else
                    {
                        aim.color = Color.white;
                    }
                }
                else
                {
                    aim.color = Color.white;
                    // Returning here skips TargetChanged and the distance update, while curTarget
                    // keeps the object that has no Health.
                    return;
                }
            }

            if (UseLockOn)
            {
                EventManager.TargetChanged(curTarget);
            }
            // Update divides by this distance, so a closer target gives a larger screen offset.
            distance = hit.distance;
        }
        else
        {
            // A miss leaves curTarget in place; Update decides when to drop it.
            Debug.DrawRay(ray.origin, ray.direction * 10000, Color.red);
            if (curTarget == null)
            {
                aim.color = Color.white;
            }
        }
    }

    private void LockAim(Transform target)
    {
        lookatTarget = target;
        // locked is set even when lock-on is off, so switching lock-on on later will not lock this
        // target until a reset.
        locked = true;
        if(UseLockOn) EventManager.TargetLocked(lookatTarget);
    }

    private void ResetTarget()
    {
        curTarget = null;
        curHealth = null;
        TargetHealth.gameObject.SetActive(false);
        // Snapping both the crosshair and the stored point to the center makes the next drift
        // check start from zero.
        AimCrosshair.position = Center.position;
        PreviousAimCrosshairPos = AimCrosshair.position;
        EventManager.TargetChanged(curTarget);
        locked = false;
        lookatTarget = null;
        EventManager.TargetLocked(null);

    }

    /// <summary>
    /// The last branch clears leftover state when only one of curTarget and curHealth is set or the
    /// health bar is still showing.
    /// </summary>
    private void Update()
    {
        // distOffset is 150 divided by the hit distance, so distance 50 gives 3. Because && binds
        // tighter than ||, the drift test applies only when unzoomed: with stickyTargetAmount 300
        // and targetSize 25, a reset needs a squared offset above 300 * 25 * 3 = 22500, about 150
        // pixels.
        if (curTarget != null && curHealth != null)
        {
            //An offset that shrinks as the target gets further away.
            var distOffset = 1 / distance * 150f;
            //These are multiple deciding factors in resetting the target.
            if (!curHealth.IsAlive() || Vector3.SqrMagnitude(curTarget.position - mainCam.transform.position) > (lockonRange * lockonRange) || ZoomDistance == 0 && (PreviousAimCrosshairPos - Center.position).sqrMagnitude / distOffset > stickyTargetAmount * targetSize)
            {
                ResetTarget();
                return;
            }
            if (mainCam != null)
            {
                var zoomMultiplier = 1;
                // Hybrid zoom triples the zoom-based lift of the health bar.
                if (zoomType == CameraZoom.ZoomType.Hybrid)
                    zoomMultiplier = 3;

                var screenPoint = mainCam.WorldToScreenPoint(curTarget.position);
                // Zoomed, with distOffset 3, ZoomDistance 3 and Hybrid, the bar sits
                // targetHealthOffset + 27 pixels above the target; unzoomed it sits
                // targetHealthOffset + 30.
                TargetHealth.position = (ZoomDistance != 0) ? new Vector3(screenPoint.x, screenPoint.y + (targetHealthOffset + (distOffset * zoomMultiplier * ZoomDistance))) : new Vector3(screenPoint.x, screenPoint.y + (targetHealthOffset + (distOffset * 10f)));
                HealthBar.fillAmount = curHealth.CurrentHealth / curHealth.StartHealth;

                // The stored point follows the target's screen position, raised by three times
                // distOffset, and the drift check measures Center against it.
                PreviousAimCrosshairPos = new Vector3(screenPoint.x, screenPoint.y + (distOffset * 3), 0);
            }
        }
        else if (curTarget != null || curHealth != null || TargetHealth.gameObject.activeInHierarchy)
            ResetTarget();
    }
}
