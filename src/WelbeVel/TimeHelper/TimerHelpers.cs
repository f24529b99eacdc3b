/*
 * TimeInfo stores a duration as days, hours, minutes and seconds that the inspector can edit, and
 * DisplayTimeAttribute tells the inspector which of those parts to show.
 */
using System;
using UnityEngine;
using WelbeVel.TimeHelper;

namespace WelbeVel.TimeHelper
{
    [Serializable]
    public class TimeInfo
    {
        public int Days;
        public int Hours;
        public int Minutes;
        public int Seconds;

        public TimeInfo(int days = 0, int hours = 0, int minutes = 0, int seconds = 0)
        {
            Days = days;
            Hours = hours;
            Minutes = minutes;
            Seconds = seconds;
        }

        public TimeSpan GetTimeSpan()
        {
            // TimeSpan accepts parts beyond their usual ranges, so 1 hour and 90 minutes give
            // 2:30:00.
            return new TimeSpan(Days, Hours, Minutes, Seconds);
        }

    }

    public class DisplayTimeAttribute : PropertyAttribute
    {

        public readonly bool ShowSeconds;
        public readonly bool ShowMinutes;
        public readonly bool ShowHours;
        public readonly bool ShowDays;

        public DisplayTimeAttribute(bool showSeconds,bool showMinutes = true, bool showHours = false, bool showDays = false)
        {
            ShowSeconds = showSeconds;
            ShowMinutes = showMinutes;
            ShowHours = showHours;
            ShowDays = showDays;
        }

        /// <summary>
        /// Without arguments only seconds and minutes are shown.
        /// </summary>
        public DisplayTimeAttribute()
        {
            ShowSeconds = true;
            ShowMinutes = true;
            ShowHours = false;
            ShowDays = false;
        }

    }
}
