/*
 * The UTC time used for timers and rewards. It never runs backwards within a session, so setting
 * the device clock back does not reopen a timer.
 */
using System;

namespace WelbeVel.TimeTools
{
    public static class ProtectedTime
    {
        private static DateTime _latest = DateTime.MinValue;

        public static DateTime GetUTCTime()
        {
            DateTime now = DateTime.UtcNow;
            if (now > _latest)
                _latest = now;
            return _latest;
        }
    }
}
