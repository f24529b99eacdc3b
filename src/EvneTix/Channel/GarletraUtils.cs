/*
 * Holds Java class names for the channel and ads integrations, plus a logging helper that prefixes
 * every message with a fixed tag.
 */
using UnityEngine;
using EvneTix.ChannelSDK.Common;

namespace EvneTix.Channel
{
    public class GarletraUtils
    {
        /// <summary>
        /// Fully qualified Java class names, in dotted form.
        /// </summary>
        public const string UnityActivityClassName = "com.unity3d.player.UnityPlayer";
        public const string ChannelClassName = "com.ykg.channelSDK.Android.ChannelControl";
        public const string ChannelListenerName = "com.ykg.channelSDK.Common.IChannelControlListener";
        public const string ChannelAdsListenerName = "com.ykg.channelAds.IChannelAdsListener";
        public const string ChannelAdsClassName = "com.ykg.channelAds.ChannelAdsClient";

        public static void CheckInitialization()
        {

        }

        public static void Log(string _str)
        {
            UnityEngine.Debug.Log("Unity_YKSDKs—Channer:" + _str);
        }
    }
}
