/*
 * DailyOfferInfo is the authored setup of one daily offer: its weekday, its timers shown in the
 * inspector as hours, minutes and seconds, its product order and its product ids. DailyOfferData
 * is the runtime record for an offer, with its timers and days stored as long values.
 */
using System;
using System.Collections.Generic;
using WelbeVel.IAP.UI;
using WelbeVel.TimeHelper;

namespace WelbeVel.IAP.SpecialOffers
{
    [Serializable]
    public class DailyOfferInfo
    {
        public DayOfWeek Week;
        public bool CustomTime;
        [DisplayTime(true,true,true,false)]
        public TimeInfo CountDownTime;
        [DisplayTime(true,true,true,false)]
        public TimeInfo NextOfferDelay;
        public bool CountDaysAfterActivate;
        public ProductOrder ProductOrder;
        /// <summary>
        /// Lets the inspector pick entries from IAPProduct names.
        /// </summary>
        [IAPProductsName]
        public List<string> ProductIds;
        public int StartDay = -1;
        public int EndDay = -1;
    }
    
    [Serializable]
    public class DailyOfferData
    {
        public int CurrentIndex;
        public int CurrentProduct = -1;
        public long CountDownTime;
        public long NextOfferDelay;
        public bool Complete;
        public long StartDay;
        public long EndDay;
    }
}
