/*
 * Shows a mediated interstitial guarded by a timer: Show arms it, Update advances it, and expiry
 * or an error ends in OnClose, which fires the close event only when no error was flagged.
 */
using System;
using UnityEngine;

public partial class ShowMediatedAdOnLoad : MonoBehaviour, IShowAd
{
    [SerializeField] private float timeoutLength = 3f;
    private float timeoutTimer;
    private bool timeoutRunning;
    private bool error;

    void Update()
    {
        if (!timeoutRunning)
            return;

        // Unscaled time keeps the timer advancing even when Time.timeScale is zero.
        timeoutTimer += Time.unscaledDeltaTime;

        // With a length of 3, the first frame that pushes the total past 3 seconds calls Timeout.
        if(timeoutTimer > timeoutLength)
        {
            Timeout();
            timeoutRunning = false;
            timeoutTimer = 0f;
        }
    }

    private void DebugLog(string message)
    {
        Debug.Log(string.Format("{0} : {1}", this, message));
    }

    public event Action OnFailCallBack;

    public event Action OnCloseCallBack;

    public void Show()
    {
        timeoutRunning = true;
        timeoutTimer = 0f;
        error = false;

        ChiefMediationHandler.Instance.ShowInterstitial();
        Debug.Log("THE AD SHOULD BE SHOWN NOW!!!!");
    }

    public void Timeout()
    {
        OnClose();
    }

    public void Preload()
    {

    }

    private void OnFail()
    {
        this.OnError("");
    }

    private void OnReceive()
    {
    }

    /// <summary>
    /// Setting the flag before OnClose means a failure raises only the fail event, not the close
    /// event.
    /// </summary>
    private void OnError(string err = "")
    {
        this.error = true;

        if (this.OnFailCallBack != null)
        {
            this.OnFailCallBack();
        }

        this.OnClose();
    }

    private void OnClose()
    {
        timeoutRunning = false;
        timeoutTimer = 0f;

        if (!this.error && this.OnCloseCallBack != null)
        {
            this.OnCloseCallBack();
        }
    }

    public void ClearFailCallBack()
    {
        this.OnFailCallBack = null;
    }

    public void ClearCloseCallBack()
    {
        this.OnCloseCallBack = null;
    }

    public void InvokeClose()
    {
        if (this.OnCloseCallBack != null) this.OnCloseCallBack();
    }

}
