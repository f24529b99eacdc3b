/*
 * Runs one special offer as a small state machine, saved as JSON under DailyOffer_ plus the
 * offer's ID. The saved data holds the chosen day entry and product, the end tick of the running
 * offer, the earliest tick for the next start, and a Complete flag. Each accessor loads the data
 * on first use. IAPManager's Update calls Update every frame. Update ends an offer that has
 * expired or been bought. Otherwise it starts a new offer once the delay has passed and today's
 * weekday has an entry. It raises the offer event with true on start and false on end.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WelbeVel.IAP.Products;

namespace WelbeVel.IAP.SpecialOffers
{
    /// <summary>
    /// An offer that starts on the weekday of one of its DailyOfferInfos and runs until the end of that day, or for its
    /// CountDownTime when CustomTime is set. Each run sells one of its products, in order or at random; the next run
    /// waits NextOfferDelay after the end.
    /// </summary>
    public class DailyOffer : SpecialOfferBase
    {
        public List<DailyOfferInfo> Offers;

        protected DailyOfferData data;

        protected string SaveKey => "DailyOffer_" + ID;

        public override bool IsSpecialOffer
        {
            get
            {
                if (data == null)
                    Load();
                // The offer counts as running only when it is not marked complete and its end tick
                // is still ahead. Expiry alone leaves Complete false until Update ends the offer.
                return !data.Complete && DateTime.Now.Ticks < data.CountDownTime;
            }
        }

        public DateTime GetEndTime()
        {
            if (data == null)
                Load();
            return new DateTime(data.CountDownTime);
        }

        public override IAPProduct GetProduct()
        {
            if (data == null)
                Load();
            if (data.CurrentIndex < 0 || data.CurrentIndex >= Offers.Count)
                return null;

            var ids = Offers[data.CurrentIndex].ProductIds;
            // An index out of range gives null, and Update then ends the offer.
            return data.CurrentProduct >= 0 && data.CurrentProduct < ids.Count ? IAPInfo.GetIAPProduct(ids[data.CurrentProduct]) : null;
        }

        public override void Update()
        {
            if (IsSpecialOffer)
            {
                var product = GetProduct();
                // A bought product ends the run early. The base IsPurchased is always false for
                // consumables, so those run to the end.
                if (product == null || product.IsPurchased)
                    EndOffer();
                return;
            }

            // This runs every frame while no offer is running. EndOffer returns early once
            // Complete is set, so the false event fires only once per run.
            EndOffer();

            var now = DateTime.Now;
            // NextOfferDelay holds an absolute tick, so nothing starts before it.
            if (now.Ticks < data.NextOfferDelay)
                return;

            // The first entry in list order for today's weekday wins. Entries whose product list
            // IsProductDisabled reports as disabled are skipped.
            int index = Offers.FindIndex(x => x.Week == now.DayOfWeek && !IsProductDisabled(x.ProductIds));
            if (index == -1)
                return;

            var info = Offers[index];
            data.CurrentIndex = index;
            data.CurrentProduct = NextProduct(info, data.CurrentProduct);

            // Without CustomTime the run ends at the next midnight; started at 15:20, it ends at
            // 00:00. NextOfferDelay counts from that end.
            var end = info.CustomTime ? now + info.CountDownTime.GetTimeSpan() : now.Date.AddDays(1);
            data.CountDownTime = end.Ticks;
            data.NextOfferDelay = (end + info.NextOfferDelay.GetTimeSpan()).Ticks;
            data.Complete = false;
            Save();

            CallNewOfferEvent(this, true);
        }

        protected int NextProduct(DailyOfferInfo info, int current)
        {
            var open = new List<int>();
            for (int i = 0; i < info.ProductIds.Count; i++)
                if (!IsProductDisabled(info.ProductIds[i]))
                    open.Add(i);

            if (info.ProductOrder == ProductOrder.Random)
                return open[UnityEngine.Random.Range(0, open.Count)];

            // Find returns 0 when no index is greater, so next > current fails and the order wraps
            // to the first open product. With open {0,2,3}, current 0 gives 2, and current 3 gives
            // 0.
            var next = open.Find(i => i > current);
            return next > current ? next : open[0];
        }

        protected void EndOffer()
        {
            if (data.Complete)
                return;

            data.Complete = true;
            Save();
            CallNewOfferEvent(this, false);
        }

        protected void Load()
        {
            var json = SecurePlayerPrefs.GetString(SaveKey, string.Empty);
            // When nothing is saved, the offer counts as already ended, so the first Update raises
            // no end event.
            data = string.IsNullOrEmpty(json) ? new DailyOfferData { Complete = true } : JsonUtility.FromJson<DailyOfferData>(json);
        }

        protected void Save()
        {
            SecurePlayerPrefs.SetString(SaveKey, JsonUtility.ToJson(data));
        }
    }
}
