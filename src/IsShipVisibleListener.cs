using UnityEngine;
using WelbeVel;

public partial class IsShipVisibleListener : MonoBehaviour
{
    public bool VisibilityState;

    private IsShipVisible curShip;
    private Transform Currentship;
    private GameObject shipPrefab;
    private GameObject placeholderPrefab;
    private System.Action<GameObject> setLayer;
    private bool isAlive = true;

    private void Start()
    {
        gameObject.transform.root.GetComponent<Health>().OnDeath += isShipDead;
    }
    void OnDisable()
    {
        if (curShip != null)
        {
            curShip.BecameInVisible -= IsInvisible;
            curShip.BecameVisible -= IsVisible;
        }
    }

    public void Recycle()
    {
        ResetShip();
        EventManager.ShipRecycle(Currentship);
    }


    private void ResetShip()
    {
        if (curShip == null)
            return;

        // Both go: SetVisibility has already flipped VisibilityState when ToggleVisibility calls this.
        curShip.BecameInVisible -= IsInvisible;
        curShip.BecameVisible -= IsVisible;
    }

    void ToggleVisibility()
    {
        if (this == null) {
            curShip.BecameInVisible -= IsInvisible;
            curShip.BecameVisible -= IsVisible;
            return;
        }

        if (Currentship != null)
        {
            ResetShip();
            EventManager.ShipRecycle(Currentship);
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
            Currentship = spawnedShip.transform;
            curShip = spawnedShip.GetComponentInChildren<IsShipVisible>();

            if (curShip == null)
                return;

            if (setLayer != null)
                setLayer(gameObject);

            if (VisibilityState)
                curShip.BecameInVisible += IsInvisible;
            else
                curShip.BecameVisible += IsVisible;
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
