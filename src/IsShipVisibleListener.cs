/*
 * Keeps one pooled object under this transform and swaps it between a full ship prefab and a
 * placeholder as visibility changes. SetShipPrefabs stores both prefabs and spawns the first one.
 * After that, the spawned object's IsShipVisible event that leads away from the current state
 * calls SetVisibility. SetVisibility recycles the current object through EventManager and requests
 * the other prefab. Once the root Health reports death, changes are ignored and the last spawned
 * object stays.
 */
using UnityEngine;
using WelbeVel;

public partial class IsShipVisibleListener : MonoBehaviour
{
    /// <summary>
    /// Chooses which prefab ToggleVisibility requests: true for the ship, false for the
    /// placeholder, so the first spawn is the placeholder unless this is set before SetShipPrefabs.
    /// </summary>
    public bool VisibilityState;

    private IsShipVisible shipVisibility;
    private Transform currentShip;
    private GameObject shipPrefab;
    private GameObject placeholderPrefab;
    private System.Action<GameObject> setLayer;
    private bool isAlive = true;

    private void Start()
    {
        // Requires a Health component on the root object; without one this line throws.
        gameObject.transform.root.GetComponent<Health>().OnDeath += isShipDead;
    }
    void OnDisable()
    {
        if (shipVisibility != null)
        {
            shipVisibility.BecameInVisible -= IsInvisible;
            shipVisibility.BecameVisible -= IsVisible;
        }
    }

    public void Recycle()
    {
        ResetShip();
        EventManager.ShipRecycle(currentShip);
    }


    private void ResetShip()
    {
        if (shipVisibility == null)
            return;

        // Both go: SetVisibility has already flipped VisibilityState when ToggleVisibility calls this.
        shipVisibility.BecameInVisible -= IsInvisible;
        shipVisibility.BecameVisible -= IsVisible;
    }

    void ToggleVisibility()
    {
        if (this == null) {
            shipVisibility.BecameInVisible -= IsInvisible;
            shipVisibility.BecameVisible -= IsVisible;
            return;
        }

        // The old object is unhooked and handed back to the pool before a new one is requested, so
        // its visibility events no longer reach this listener.
        if (currentShip != null)
        {
            ResetShip();
            EventManager.ShipRecycle(currentShip);
        }

        GameObject spawnedShip = null;

        if (VisibilityState)
            spawnedShip = EventManager.RequestEnemy(shipPrefab);
        else
            spawnedShip = EventManager.RequestEnemy(placeholderPrefab);

        if (spawnedShip != null)
        {
            spawnedShip.transform.SetParent(transform);
            spawnedShip.transform.localPosition = Vector3.zero;
            spawnedShip.transform.localEulerAngles = Vector3.zero;
            currentShip = spawnedShip.transform;
            shipVisibility = spawnedShip.GetComponentInChildren<IsShipVisible>();

            // With no IsShipVisible on the spawned object, no event is hooked and setLayer is
            // skipped, so only a direct SetVisibility call changes the state after this.
            if (shipVisibility == null)
                return;

            if (setLayer != null)
                setLayer(gameObject);

            // Only the event leading away from the current state is hooked: a visible ship waits
            // to become invisible, and a placeholder waits to become visible.
            if (VisibilityState)
                shipVisibility.BecameInVisible += IsInvisible;
            else
                shipVisibility.BecameVisible += IsVisible;
        }
    }

    public void IsVisible()
    {
        SetVisibility(true);
    }

    public void IsInvisible()
    {
       SetVisibility(false);
    }

    public void SetVisibility(bool state)
    {
        // The inequality check stops repeated events from respawning the same prefab.
        if (isAlive && VisibilityState != state)
        {
            VisibilityState = state;
            ToggleVisibility();
        }
    }

    public void SetShipPrefabs(GameObject ship, GameObject placeholder, System.Action<GameObject> action)
    {
        shipPrefab = ship;
        placeholderPrefab = placeholder;
        setLayer = action;
        ToggleVisibility();
    }

    void isShipDead() {
        isAlive = false;
    }
}
