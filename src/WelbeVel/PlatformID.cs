using UnityEngine;
using System;


namespace WelbeVel
{
	[System.Serializable]
	public class PlatformID
	{
		public string GlobalId;
		
		//an array with all the platform IDs that the leaderboard exists on
		public ID[] platformID;


		public PlatformID ()
		{
			
		}
		
		public string GetId()
		{
			Platform platform;
			
			//if not return the default id
			if (CurrentPlatform (out platform))
			{
				
				//see if the array contains the platform
				ID id = Array.Find(platformID, p => p.Platform == platform);
				if (id != null)
					return id.Id;
			}

			return GlobalId;
		}
		
		private bool CurrentPlatform(out Platform platform)
		{
			//return true if the current platform is in the global id
			platform = Platform.Android;
			return true;
			
		}
		
		//////////////////////////////////////////////////////////////////////////
		/// ID - each platform id and the platform type within the class
		//////////////////////////////////////////////////////////////////////////
		
		[System.Serializable]
		public class ID
		{
			public string Id;
			public Platform Platform;
		}
		
		//////////////////////////////////////////////////////////////////////////
		/// Platforms - add new platforms here
		//////////////////////////////////////////////////////////////////////////
		
		public enum Platform { Android, Iphone, windowsPhone}
	}
}
