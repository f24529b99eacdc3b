/*
 * Event data for a purchase result: a message and an amount.
 */
using UnityEngine;
using System;

namespace EvneTix.ChannelSDK.Common
{
    public class PurchaseResultEventArgs : EventArgs
    {
        public string Message { get; set; }
        public float Amount { get; set; }
    }
}
