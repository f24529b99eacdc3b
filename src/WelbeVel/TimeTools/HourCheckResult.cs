/*
 * Plain record of one time check: the days passed, when the check ran and whether it succeeded,
 * all set by the constructor.
 */
using System;

namespace WelbeVel.TimeTools
{
    public class HourCheckResult
    {
        public bool TimeSuccesfullChecked;
        public int DaysPassed;
        public DateTime TimeChecked;

        public HourCheckResult(int daysPassed, DateTime timeChecked, bool timeSuccesfullChecked)
        {
            DaysPassed = daysPassed;
            TimeChecked = timeChecked;
            TimeSuccesfullChecked = timeSuccesfullChecked;
        }
    }
}
