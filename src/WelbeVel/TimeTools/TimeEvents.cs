/*
 * Static hub through which a time-checking component reports elapsed hours, minutes and seconds,
 * time-check results and cheat detection. The raising methods are internal, so only this assembly
 * fires them, and each skips a null delegate. UpdateTime keeps the latest result, so code can poll
 * GetLastTimeCheck instead of subscribing.
 */
using System;
using UnityEngine;

namespace WelbeVel.TimeTools
{
    public static class TimeEvents
    {
        public static Action<int> OnHourPassed;
        public static Action<int> OnMinutePassed;
        public static Action<int> OnSecondPassed;
        public static Action OnCheatDetected;

        public static Action<HourCheckResult> OnCheckResult;
        private static HourCheckResult _lastHourCheck; 

        /// <summary>
        /// Assigned by whatever performs the checks; ForceTimeCheck does nothing until then.
        /// </summary>
        internal static Action _forceTimeCheck;

        public static DateTime CurrentUTCTime;
        
        public static HourCheckResult GetLastTimeCheck()
        {
            // Before any UpdateTime, this returns a new failed result with 0 days and a default
            // DateTime.
            return _lastHourCheck == null ? new HourCheckResult(0, new DateTime(), false) : _lastHourCheck;
        }

        public static void ForceTimeCheck()
        {
            if (_forceTimeCheck != null)
            {
                _forceTimeCheck();
            }
        }

       
        internal static void MinutePassed(int minutes)
        {
            if (OnMinutePassed != null)
            {
                OnMinutePassed(minutes);
            }
        }

        internal static void HourPassed(int hours)
        {
            if (OnHourPassed != null)
            {
                OnHourPassed(hours);
            }
        }

        internal static void SecondPassed(int seconds)
        {
            if (OnSecondPassed != null)
            {
                OnSecondPassed(seconds);
            }
        }

        internal static void UpdateTime(int days, DateTime timeChecked, bool succesFullChecked)
        {
            // Stored before notifying, so a listener that calls GetLastTimeCheck sees this same
            // result.
            _lastHourCheck = new HourCheckResult(days, timeChecked, succesFullChecked);
            if(OnCheckResult != null)
                OnCheckResult(_lastHourCheck);
        }

        internal static void CheatedDetected()
        {
            if (OnCheatDetected != null)
            {
                OnCheatDetected();
            }
        }
    }
}
