/*
 * Relays Unity's renderer visibility callbacks as the BecameVisible and BecameInVisible events,
 * and does nothing when nobody is subscribed.
 */
using UnityEngine;

public class IsShipVisible : MonoBehaviour
{
    public event EventManager.Event BecameVisible;
    public event EventManager.Event BecameInVisible;

    public void OnBecameVisible()
    {
        if(BecameVisible!=null)
            BecameVisible();
    }

    public void OnBecameInvisible()
    {
        if(BecameInVisible!=null)
            BecameInVisible();
    }
}
