/*
 * Asks each listed daytime server over TCP in turn, and parses the first reply carrying the
 * UTC(NIST) marker into a DateTime. A server that throws is skipped, and DateTime.MinValue is
 * returned if no reply qualifies.
 */
using System;
using System.Net.Sockets;
using System.IO;
using UnityEngine;

namespace WelbeVel.Utility {

	public static class SecureTimeChecker
	{
		// The daytime servers asked in turn, and their port.
		public static string[] servers = {"time.nist.gov", "time-b.nist.gov", "time-a.nist.gov", "nist1-ny.ustiming.org", "nist1-chi.ustiming.org", "ntp-nist.ldsbc.edu", "nist1-la.ustiming.org"};
		public static int port = 13;
		
		public static DateTime GetNISTDate() 
		{
			DateTime dateTime = DateTime.MinValue;
			string str = string.Empty;
			for (int i = 0; i < servers.Length; i++) 
			{
				try
				{
				TcpClient tcpc = new TcpClient(servers[i], port);
				StreamReader sr = new StreamReader(tcpc.GetStream());
				str = sr.ReadToEnd();
				Debug.Log(str);
				sr.Close();
					
				// Fields are read at fixed character offsets: jd at 1-5, then the two-digit year,
				// month, day, hour, minute and second.
				if (str.Length > 47 && str.Substring(38, 9).Equals("UTC(NIST)"))
				{
					int jd = int.Parse(str.Substring(1, 5));
					int yr = int.Parse(str.Substring(7, 2));
					int mo = int.Parse(str.Substring(10, 2));
					int dy = int.Parse(str.Substring(13, 2));
					int hh = int.Parse(str.Substring(16, 2));
					int mm = int.Parse(str.Substring(19, 2));
					int ss = int.Parse(str.Substring(22, 2));
				
					// The two-digit year gets 2000 added when jd exceeds 51544, and 1999
					// otherwise.
					if (jd > 51544) yr += 2000; else yr += 1999;
		
					dateTime = new DateTime(yr, mo, dy, hh, mm, ss);
					Debug.Log(dateTime);
					break;
				}
				}catch {}
			}
			return dateTime;
		}

	}
}
