/*
 * Turns button down/up events into a held flag so that EventManager.FireInput runs every frame
 * while the button is held.
 */
using UnityEngine;

public partial class TempFireButtonFix : MonoBehaviour
{	
	private bool fire;

	// Update is called once per frame
	public void Update ()
    {
	    if(fire)
            EventManager.FireInput();	
	}

    public void OnFireButtonDown()
    {
        fire = true;
    }

    public void OnFireButtonUp()
    {
        fire = false;
    }
}
