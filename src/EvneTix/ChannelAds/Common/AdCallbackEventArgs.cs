/*
 * Event data carrying a single text message for an ad callback.
 */
using UnityEngine;
using System;

namespace EvneTix.ChannelAds.Common
{
	public class AdCallbackEventArgs : EventArgs
	{
		public string Message { get; set; }
	}
}
