/*
 * Runs the daily login reward. Init loads the saved day and last reward time through the service
 * into the model and stamps the current time; if a reward is due, it grants it at once and opens
 * the view. Later TimeEvents check results only refresh the view. Model, View and Service must be
 * set before Init, which reads all three. OnRewardedResult tells listeners whether a check
 * qualified, and OnRewarded gives them the new day number.
 */
using System;
using UnityEngine;
using WelbeVel.GamerServices.DailyReward.Model;
using WelbeVel.GamerServices.DailyReward.Service;
using WelbeVel.GamerServices.DailyReward.View;
using WelbeVel.TimeTools;

namespace WelbeVel.GamerServices.DailyReward.Controller
{
    public class DailyRewardController : IDailyRewardController
    {
        public event Action<bool> OnRewardedResult;
        public event Action<int> OnRewarded;

        private IDailyRewardModel model;
        private IDailyRewardView view;
        private IDailyRewardService service;

        private bool rewardAvailable;
        
        /// <summary>
        /// Gates the trace logs in CheckRewardResult.
        /// </summary>
        private bool DEBUG = false;

        #region INIT

        

        /// <summary>
        /// The settings go in before Load so CheckRewardResult sees them. Load fills only
        /// CurrentDay and LastRewardedTime.
        /// </summary>
        public void Init(int maxDays, bool resetAfterAbscence, bool resetAfterMaxDays)
        {
            Model.ResetAfterAbscence = resetAfterAbscence;
            Model.ResetAfterMaxDays = resetAfterMaxDays;
            Model.MaxDays = maxDays;
            Load();
            
            //Fase1 - We will make sure the time we have is secure.
            if (CheckSecureTime())
            {
                // Computed only here; OnTimeCheck reuses this stored value until the reward is given.
                RewardAvailable = CheckRewardResult();
                
                UpdateView();
                if (RewardAvailable)
                {
                    // This grants the reward through CheckForReward before the view opens, so a
                    // due reward advances the day at startup.
                    ShowAvailable();
                }
            }
            
            view.ClaimReward += model.ClaimReward;

            TimeEvents.OnCheckResult += OnTimeCheck;
        }

        /// <summary>
        /// The HourCheckResult is not read; only the local clock is restamped.
        /// </summary>
        private void OnTimeCheck(HourCheckResult hourCheckResult)
        {
            if (CheckSecureTime())
            {
                UpdateView();
                if (RewardAvailable)
                {
                    ShowAvailable();
                }
            }
        }

        #endregion

        #region IDailyRewardController implementation

        private bool onlyOnce = true;

        /// <summary>
        /// Eligibility is recomputed here. Listeners hear the result before SetRewarded advances
        /// and saves the day.
        /// </summary>
        public void CheckForReward()
        {
            if (CheckRewardResult())
            {
                onRewardedResult(true);
                SetRewarded();
            }
            else
            {
                onRewardedResult(false);
            }
        }

        public void Reset()
        {
            // Model.Reset also clears the claimed flags. Save then writes day 0 and the current
            // SecureTime.
            Model.Reset();
            Save();
        }

        public void UpdateView()
        {
            view.UpdateView();
        }

        #endregion

        #region Saving / Loading

        public void Load()
        {
            Model.CurrentDay = Service.LoadCurrentDay();
            Model.LastRewardedTime = Service.LoadLastRewardedDay();
        }

        public void Save()
        {
            Service.SaveCurrentDay(Model.CurrentDay);
            // The last reward slot receives SecureTime, the moment of this check.
            Service.SaveLastRewardedDay(Model.SecureTime);
        }

        #endregion

        #region Secondary logic

        void ShowAvailable()
        {
            CheckForReward();
            view.ShowAvailable();
        }

        private bool CheckSecureTime()
        {
            // Uses the device's local clock and returns true, so the callers' secure-time branches
            // always run.
            Model.SecureTime = DateTime.Now;

            return true;
        }

        private void SetRewarded()
        {
            // With MaxDays 7, day 6 becomes 7, the last day, and is saved. Under ResetAfterMaxDays
            // the next reward starts a new streak: day 7 is reset to 0 and becomes 1. Without it,
            // days past the last are not saved.
            if (Model.ResetAfterMaxDays && Model.CurrentDay >= Model.MaxDays)
            {
                Reset();
            }

            RewardAvailable = false;
            Model.CurrentDay += 1;
            onRewarded(Model.CurrentDay);
            if (Model.CurrentDay <= Model.MaxDays)
            {
                Save();
            }
        }

        #endregion

        #region Events' invokation

        void onRewarded(int day)
        {
            if (OnRewarded != null)
            {
                OnRewarded(day);
            }
        }

        void onRewardedResult(bool result)
        {
            if (OnRewardedResult != null)
            {
                OnRewardedResult(result);
            }
        }

        #endregion

        #region Properties

        public IDailyRewardModel Model { get { return model; } set { model = value; } }
        public IDailyRewardView View { get { return view; } set { view = value; } }
        public IDailyRewardService Service { get { return service; } set { service = value; } }
        public bool RewardAvailable { get { return rewardAvailable; } set { rewardAvailable = value; } }

        #endregion

        #region Reward functions


        //So what we do be goint to check is if the player has claimed a reward today.
        //This is to see if we need to show the diary rewards dialog.
        bool CheckRewardResult()
        {
            if(DEBUG)
                Debug.Log("DailyReward - @CheckForReward");
            //1: Check if the player has claimed a reward today.
            if (Model.CurrentDay == 0)
            {
                if (DEBUG)
                    Debug.Log("RewardDay = 0 so return true.");
                //return true, so we cna show the dialog for the first time.
                return true;
            }

            //The player is not at 0 anymore, so more things to check.
            if (Model.CurrentDay > 0)
            {
                if (DEBUG)
                    Debug.Log("RewardDay is above 0, so look futher.");

                // A positive day with no stored reward time never qualifies.
                if (Model.LastRewardedTime == DateTime.MinValue)
                {
                    if (DEBUG)
                        Debug.Log("LastRewardedTime is DateTime.MinValue, so nothing changed. Return false for now!");
                    return false;
                }

                if (Model.LastRewardedTime != DateTime.MinValue)
                {
                    if (DEBUG)
                        Debug.Log("LastRewardedTime is not DateTime.MinValue, so look futher.");

                    // Days counts whole 24-hour spans, not calendar dates. A check 23 hours after
                    // the last reward gives 0 and no reward, 47 hours gives 1 and a reward, and 49
                    // hours gives 2, which resets progress when ResetAfterAbscence is set.
                    TimeSpan result = Model.SecureTime - Model.LastRewardedTime;

                    Debug.Log(result.Days);

                    if (DEBUG)
                        Debug.Log("ResetAfterAbsence is true, so check the difference between the two days: " + result);

                    if (Model.ResetAfterAbscence && result.Days >= 2)
                    {
                        if (DEBUG)
                            Debug.Log("Difference is more then 2, so its more then 1 day! Reset progress and reward day one again.");
                        // CurrentDay is now 0, so this call returns false, but the next check
                        // takes the first branch and returns true.
                        Reset();
                        return false;
                    }

                    if (result.Days > 0)
                    {
                        if (DEBUG)
                            Debug.Log("Difference is less then 2, so its whithin 1 day!");
                        return true;
                    }
                }
            }
            // Also reached for a negative CurrentDay.
            if(DEBUG)
                Debug.Log("Don't qualify for a reward!");

            return false;
        }


        #endregion
    }
}
