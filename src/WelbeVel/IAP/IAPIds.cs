/*
 * Holds a product's global id with its per-platform ids, and gives serializers a parameterless
 * constructor.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

namespace WelbeVel.IAP
{
    [Serializable]
    public class IAPIds
    {
        public string GlobalId;
        public PlatformId[] PlatformIds;
        public IAPIds(string globalId, PlatformId[] platformIds)
        {
            GlobalId = globalId;
            PlatformIds = platformIds;
        }

        public IAPIds()
        {
        }
        public static Platform GetPlatform()
        {
            // Always reports Android, whatever device the code runs on.
            return Platform.Android;
        }
    }
}
