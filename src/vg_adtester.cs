/*
 * Exposes Start and several public ad-showing methods, all with empty bodies, so calling any of
 * them does nothing.
 */
using UnityEngine;
using UnityEngine.UI;


public class vg_adtester : MonoBehaviour
{
	private void Start()
	{
	}

	public void showad()
	{
	}

	public void showadmob()
	{
	}

	public void showunity()
	{
	}

	public void showownad()
	{
	}


	public void showpagead()
	{
	}

	public void showfbad()
	{
	}
}
