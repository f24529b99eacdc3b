/*
 * Holds the chest types and reward templates for a treasure mini-game and keeps the player's owned
 * chests in TreasureSaveData, a list stored as XML in SecurePlayerPrefs under SaveId. New chests
 * are made from a chest type carrying its value and can be added and saved. Unlocking stamps an
 * end time from the chest's wait time. Opening removes the chest, saves, clones every reward
 * template and splits the chest value among them. OnEnable loads the list, and Load and Save each
 * raise OnChanged so listeners can refresh.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using WelbeVel.TimeTools;
using WelbeVel.Serialize;

namespace WelbeVel.MiniGames.Treasury
{
    /// <summary>
    /// Treasury items data.  It gets a new random reward, save the treasures and Loads it.
    /// </summary>

    [Serializable]
    [CreateAssetMenu(fileName = "Treasury Item", menuName = "WelbeVel/Treasury Item", order = 1)]
    public partial class TreasuryItemsData : ScriptableObject
    {
        public List<TreasureChest> TreasureChest;
        public List<TreasureItem> TreasuryItems;
        public int MaxSlots;
        public string SaveId;

        public event Action OnChanged;

        #region Treasure Save Data

        /// <summary>
        /// Gets or sets the chests.
        /// </summary>
        public List<TreasureInfoSaveData> TreasureSaveData { get; set; }

        /// <summary>
        /// Gets the type of the new treasure.
        /// </summary>
        /// <returns>The new treasure.</returns>
        /// <param name="slotOnly">If set to <c>true</c> slot only.</param>
        /// <param name="save">If set to <c>true</c> save.</param>
        public TreasureInfoSaveData GetNewRandom(bool slotOnly, bool save, float multiplier = 1)
        {
            // Random.Range with ints excludes the maximum, so the index runs from 0 to Count - 1;
            // at least one chest type is needed, since an empty list gives index 0 and the lookup
            // fails.
            int type = (int)Mathf.Floor(UnityEngine.Random.Range(0, TreasureChest.Count));
            var res = GetNewFixed(TreasureChest[type].Id, slotOnly);

            // Loading first makes sure the list exists before the new chest is appended.
            if (TreasureSaveData == null)
                Load();
      
            if (save)
            {
                TreasureSaveData.Add(res);
                if (save)
                    Save();
            }
            return res;
        }

        /// <summary>
        /// Gets the new fixed.
        /// </summary>
        /// <returns>The new fixed.</returns>
        /// <param name="id">Identifier.</param>
        /// <param name="slotOnly">If set to <c>true</c> slot only.</param>
        public TreasureInfoSaveData GetNewFixed(string id, bool slotOnly, int customLevel = -1)
        {
            TreasureInfoSaveData result = new TreasureInfoSaveData();
            result.TreasureChestId = id;
            var treasureChest = GetTreasureChest(id);

            result.SlotOnly = slotOnly;
            int level = customLevel;
            int difLevels = 0;

            // With an unknown id, the record keeps its chest id and slot flag but Value is left
            // unset.
            if (treasureChest != null)
                result.Value = treasureChest.Value;

            return result;
        }



        /// <summary>
        /// Splits gold among rewards in three passes. Rewards with a positive fixed value come
        /// first and their fixed amount is subtracted; if that uses up the gold, no other reward is
        /// added. Otherwise each remaining reward gets a share, and gold drops by whatever
        /// AssignValue returns. Finally, later rewards of the same type that Duplicate accepts are
        /// removed.
        /// </summary>
        List<TreasureItem> AssignValuesToRewardTypes(List<TreasureItem> rewards, int gold)
        {
            List<TreasureItem> acceptedRewards = new List<TreasureItem>();
            int size = rewards.Count;
            bool done = false;
            for (int i = 0; i < size; i++)
                if (rewards[i].GetFixedValue() > 0)
                {
                    acceptedRewards.Add(rewards[i]);
                    gold -= rewards[i].GetFixedValue();
                    rewards[i].AssignValue(0);
                    if (gold <= 0)
                    {
                        done = true;
                        break;
                    }
                }

            if (!done)
            {
                List<TreasureItem> remainingRewards = rewards.FindAll(x => !acceptedRewards.Contains(x));
                size = remainingRewards.Count;
                int v;
                for (int i = 0; i < size; i++)
                {
                    // Every reward but the last draws a random share, and the last absorbs all
                    // leftover gold.
                    if (i + 1 < size)
                    {
                        // Example: with gold 100 and Cap 0.3, the draw is a float from 2 to 30,
                        // rounded; if 25 is assigned, the next reward draws from 75. Once gold is
                        // zero or below, the loop stops before assigning, so later rewards are
                        // left out.
                        v = Mathf.RoundToInt(UnityEngine.Random.Range(2, gold * remainingRewards[i].Cap));
                        if (gold <= 0)
                        {
                            done = true;
                            break;
                        }
                    }
                    else
                        v = gold;

                    gold -= remainingRewards[i].AssignValue(v);
                    acceptedRewards.Add(remainingRewards[i]);
                }
            }

            size = acceptedRewards.Count;
            for (int i = 0; i < size; i++)
            {
                var reward = acceptedRewards[i];
                for (int j = i + 1; j < size; j++)
                {
                    var reward1 = acceptedRewards[j];
                    if (reward.GetType() == reward1.GetType() && reward.Duplicate(reward1))
                    {
                        acceptedRewards.RemoveAt(j);
                        size = acceptedRewards.Count;
                        // Stepping j back re-checks the element that moved into the removed slot.
                        j--;
                    }
                }
            }

            return acceptedRewards;
        }



        public TreasureChest GetTreasureChest(string id)
        {
            return TreasureChest.Find(a => a.Id == id);
        }

        public TreasureChest GetTreasureChest(TreasureInfoSaveData treasureInfo)
        {
            if (treasureInfo == null)
                return null;

            return GetTreasureChest(treasureInfo.TreasureChestId);
        }

        /// <summary>
        /// Gets the treasure chest.
        /// </summary>
        /// <returns>The treasure chest.</returns>
        /// <param name="index">Index.</param>
        public TreasureChest GetTreasureChest(int index)
        {
            if (TreasureChest.Count == 0)
                return null;

            // Out-of-range indexes are clamped: with three chests, 7 returns the third and -1 the
            // first.
            index = Mathf.Clamp(index, 0, TreasureChest.Count - 1);
            return TreasureChest[index];
        }

        /// <summary>
        /// Gets the treasury item.
        /// </summary>
        /// <returns>The treasury item.</returns>
        /// <param name="index">Index.</param>
        public TreasureItem GetTreasuryItem(int index)
        {
            if (TreasuryItems.Count == 0)
                return null;

            index = Mathf.Clamp(index, 0, TreasuryItems.Count - 1);
            return TreasuryItems[index];
        }

        /// <summary>
        /// Gets all of the chests that are save in slots and not main chests.
        /// </summary>
        public virtual List<TreasureInfoSaveData> GetSavedSlotOnlyTreasureSlots()
        {
            if (TreasureSaveData == null)
                Load();

            return TreasureSaveData.FindAll(a => a.SlotOnly);
        }

        /// <summary>
        /// Returns the positions in TreasureSaveData of slot-only entries, in the same order
        /// GetSavedSlotOnlyTreasureSlots uses.
        /// </summary>
        public virtual List<int> GetSavedSlotOnlyTreasureIndex()
        {
            if (TreasureSaveData == null)
                Load();

            List<int> result = new List<int>();

            for (int i = 0; i < TreasureSaveData.Count; i++)
                if (TreasureSaveData[i].SlotOnly)
                    result.Add(i);

            return result;
        }



        /// <summary>
        /// Unlocks the treasure.
        /// </summary>
        /// <param name="treasureInfo">Treasure info.</param>
        /// <param name="disableTimeLimit">If set to <c>true</c> disable time limit.</param>
        public virtual void UnlockTreasure(TreasureInfoSaveData treasureInfo, bool disableTimeLimit = false)
        {
            treasureInfo.Unlocking = true;

            if (!disableTimeLimit)
            {
                var treasureChest = GetTreasureChest(treasureInfo.TreasureChestId);
                // RemainingTime receives an absolute moment in UTC ticks, now plus WaitTime
                // seconds from ProtectedTime; the chest id must resolve to a chest here.
                treasureInfo.RemainingTime = ProtectedTime.GetUTCTime().AddSeconds(treasureChest.WaitTime).Ticks;
            }


            Save();
        }

        /// <summary>
        /// Opens the treasure.
        /// </summary>
        /// <param name="id">String ID.</param>

        public virtual List<TreasureItem> OpenTreasure(string id)
        {
            // Needs TreasureSaveData loaded, which OnEnable does. The entry is removed here, so
            // the overload's own removal then finds nothing before it saves.
            int index = TreasureSaveData.FindIndex(a => a.TreasureChestId == id);
            if (index != -1)
            {
                var res = TreasureSaveData[index];
                TreasureSaveData.RemoveAt(index);
                return OpenTreasure(res);
            }

            return null;
        }

        /// <summary>
        /// Opens the treasure.
        /// </summary>
        /// <param name="treasureInfo">Treasure info.</param>

        public virtual List<TreasureItem> OpenTreasure(TreasureInfoSaveData treasureInfo)
        {
            var chest = GetTreasureChest(treasureInfo);
            var rewards = new List<TreasureItem>();
            foreach (var item in TreasuryItems)
            {
                // Each template is cloned so that SetDataBasedOnChest and AssignValue act on
                // copies rather than on the asset templates.
                var reward = (TreasureItem)item.Clone();
                reward.SetDataBasedOnChest(chest);
                rewards.Add(reward);
            }

            // The chest is removed and saved before rewards are computed, so it is gone from
            // storage whatever the caller does with the result.
            TreasureSaveData.Remove(treasureInfo);
            Save();

            return AssignValuesToRewardTypes(rewards, treasureInfo.Value);
        }

        /// <summary>
        /// States whether the slots are full or not.
        /// </summary>
        /// <returns><c>true</c>, if full was slotsed, <c>false</c> otherwise.</returns>
        public virtual bool SlotsFull()
        {
            if (TreasureSaveData == null)
                return false;

            int slotCount = 0;
            for (int i = 0; i < TreasureSaveData.Count; i++)
                if (TreasureSaveData[i].SlotOnly)
                    slotCount++;


            // Example: with MaxSlots 4, four slot-only entries make this true; entries that are
            // not slot-only never count.
            return slotCount >= MaxSlots;
        }

        #region Test Features 
        [ContextMenu("Get Random Treasure")]
        TreasureInfoSaveData GetRandomTreasure()
        {
            return GetNewRandom(true, true);
        }

        /// <summary>
        /// Editor context-menu helpers that create a chest and save it; these use literal chest ids
        /// that must exist in TreasureChest.
        /// </summary>
        [ContextMenu("Get Normal Treasure")]
        TreasureInfoSaveData GetNormalTreasure()
        {
            var res = GetNewFixed("Normal", true);
            TreasureSaveData.Add(res);
            Save();
            return res;
        }

        [ContextMenu("Get Epic Treasure")]
        TreasureInfoSaveData GetEpicTreasure()
        {
            var res = GetNewFixed("Epic", true);
            TreasureSaveData.Add(res);
            Save();
            return res;
        }

        [ContextMenu("Get Legendary Treasure")]
        TreasureInfoSaveData GetLegendaryTreasure()
        {
            var res = GetNewFixed("Legendary", true);
            TreasureSaveData.Add(res);
            Save();
            return res;
        }
        #endregion Test Features 
        #endregion

        #region Load & Save

        protected virtual void OnEnable()
        {
            Load();
        }

        /// <summary>
        /// Load this instance.
        /// </summary>
        public List<TreasureInfoSaveData> Load()
        {
            // Reads the XML string saved under SaveId and deserializes it; a null result starts an
            // empty list, so TreasureSaveData is non-null afterwards.
            TreasureSaveData = SerializeToString.XmlDeserializeFromString<List<TreasureInfoSaveData>>(SecurePlayerPrefs.GetString(SaveId, string.Empty)) ?? new List<TreasureInfoSaveData>();

            if (OnChanged != null)
                OnChanged();

            return TreasureSaveData;
        }

        /// <summary>
        /// Save this instance.
        /// </summary>
        public void Save()
        {

            // Serializes the whole list each time, overwriting the previous save under SaveId.
            SecurePlayerPrefs.SetString(SaveId, SerializeToString.XmlSerializeToString(TreasureSaveData));

            if (OnChanged != null)
                OnChanged();
        }

        #endregion

    }
}
