/*
 * Turns the Glow object on while any spin is available: first the daily spin count (taken as 2
 * when unset), then the purchased spin count, both read from the keys the wheel classes save.
 */
using UnityEngine;

public partial class DailySpinGlow : MonoBehaviour {

    public GameObject Glow;

    // Use this for initialization
    void Start()
    {
        CheckSpins();
    }

    public void CheckSpins()
    {
        if (SecurePlayerPrefs.GetInt("SpinTheWheel_SpinCount", 2) > 0)
        {
            Glow.SetActive(true); return;
        }

        if (SecurePlayerPrefs.GetInt("SpinTheWheel_IAPSpins", 0) > 0)
        {
            Glow.SetActive(true); return;
        }
        else
        {
            Glow.SetActive(false); return;
        }
    }
}
