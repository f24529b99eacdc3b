/*
 * The component that performs the time checks TimeEvents reports: it lives from the start-up
 * scene on, checks on waking and whenever TimeEvents.ForceTimeCheck asks, and keeps
 * TimeEvents.CurrentUTCTime running every frame. A check asks the NIST daytime servers; when one
 * answers it succeeds with that time, else it fails with the device clock (ProtectedTime).
 */
using System;
using UnityEngine;
using WelbeVel.Utility;

namespace WelbeVel.TimeTools
{
    public class TimeChecker : MonoBehaviour
    {
        // The checked time less the device clock at the last check.
        private TimeSpan offset;

        protected virtual void Awake()
        {
            DontDestroyOnLoad(gameObject);
            TimeEvents._forceTimeCheck = CheckTime;
            CheckTime();
        }

        protected virtual void Update()
        {
            TimeEvents.CurrentUTCTime = ProtectedTime.GetUTCTime() + offset;
        }

        public void CheckTime()
        {
            DateTime trusted = SecureTimeChecker.GetNISTDate();
            bool success = trusted != DateTime.MinValue;
            DateTime device = ProtectedTime.GetUTCTime();
            DateTime now = success ? trusted : device;
            offset = now - device;
            HourCheckResult last = TimeEvents.GetLastTimeCheck();

            TimeEvents.CurrentUTCTime = now;
            // Days since the previous good check; 0 for the first one.
            TimeEvents.UpdateTime(last.TimeSuccesfullChecked ? (now - last.TimeChecked).Days : 0, now, success);
        }
    }
}
