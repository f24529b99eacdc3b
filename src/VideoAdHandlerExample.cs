/*
 * Offers the rewarded-video API with empty bodies: no passed callback ever runs, and availability
 * is always false.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class VideoAdHandlerExample : MonoBehaviour
{
    /// <summary>
    /// Neither overload calls its callbacks, so code that waits on them will not continue.
    /// </summary>
    public static void ShowRewardVideo(Action cb)
    {
    }
    public static void ShowRewardVideo(Action onComplete, Action onFail, Action onStart = null)
    {
    }

    private static void OnVideoClosed(object sender, EventArgs args)
    {
    }

    private static void OnStartCallback(string value)
    {
    }

    private static void OnVideoCompleted(object sender, Reward args)
    {
    }

    private static void OnVideoFailed(string name)
    {
    }

    public static bool IsRewardedVideoAvailable()
    {
        return false;
    }
}
