/*
 * Serializable pairing of a store id string with the Platform it belongs to.
 */
using System;

namespace WelbeVel.IAP
{
    [Serializable]
    public class PlatformId
    {
        public string Id;
        public Platform Platform;
    }
}
