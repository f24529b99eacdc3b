/*
 * The component that performs the time checks TimeEvents reports: it lives from the start-up
 * scene on, takes the UTC time from ProtectedTime, checks on waking and whenever
 * TimeEvents.ForceTimeCheck asks, and keeps TimeEvents.CurrentUTCTime running every frame.
 */
using System;
using UnityEngine;

namespace WelbeVel.TimeTools
{
    public class TimeChecker : MonoBehaviour
    {
        protected virtual void Awake()
        {
            DontDestroyOnLoad(gameObject);
            TimeEvents._forceTimeCheck = CheckTime;
            CheckTime();
        }

        protected virtual void Update()
        {
            TimeEvents.CurrentUTCTime = ProtectedTime.GetUTCTime();
        }

        public void CheckTime()
        {
            DateTime now = ProtectedTime.GetUTCTime();
            HourCheckResult last = TimeEvents.GetLastTimeCheck();

            TimeEvents.CurrentUTCTime = now;
            // Days since the previous good check; 0 for the first one.
            TimeEvents.UpdateTime(last.TimeSuccesfullChecked ? (now - last.TimeChecked).Days : 0, now, true);
        }
    }
}
