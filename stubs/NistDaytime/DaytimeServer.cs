// Stand-in for the NIST daytime servers (port 13): a small TCP server on this machine that answers each connection with its clock's time in the NIST daytime format and closes it.
using System;
using System.Globalization;
using System.Net.Sockets;
using System.Text;
using Loopback;

namespace NistDaytime
{
    public class DaytimeServer : LoopbackServer
    {
        private readonly Func<DateTime> clock;

        // Listens on 127.0.0.1, on a port that is free; the clock gives the UTC time it answers (the machine's by default).
        public DaytimeServer(Func<DateTime> clock = null)
        {
            this.clock = clock ?? (() => DateTime.UtcNow);
        }

        // "JJJJJ YR-MO-DA HH:MM:SS TT L H msADV UTC(NIST) OTM": the modified Julian day, the date and time, then standard time, no leap second, healthy.
        protected override void Answer(NetworkStream stream)
        {
            DateTime utc = clock();
            int mjd = (int)(utc.Date - new DateTime(1858, 11, 17)).TotalDays;
            byte[] answer = Encoding.ASCII.GetBytes(string.Format(CultureInfo.InvariantCulture, "\n{0:00000} {1:yy-MM-dd HH:mm:ss} 00 0 0  50.0 UTC(NIST) * \n", mjd, utc));
            stream.Write(answer, 0, answer.Length);
        }
    }
}
