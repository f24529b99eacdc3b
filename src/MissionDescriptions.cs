/*
 * Fills a mission-select description panel with data from the Database singleton. When the
 * campaign, mission or special mission changes, it writes the episode heading, mission number,
 * title, objective description and reward amounts into the Text fields held in
 * DescriptionComponents. Handlers subscribe in OnEnable and unsubscribe in OnDisable. OnEnable
 * runs the campaign handler with 0 at once, so the panel shows a mission before any event fires.
 * The campaign handler picks each episode's first mission and forwards it to the mission handler.
 * Titles and descriptions come from localisation keys when present, and exact matches of known
 * English results are then swapped for fixed Chinese strings.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public partial class MissionDescriptions : MonoBehaviour
{
    /// <summary>
    /// Inspector-assigned group of Text targets. Every handler writes into these, so each field
    /// must be assigned or the first write throws a NullReferenceException.
    /// </summary>
    public Components DescriptionComponents;

    /// <summary>
    /// Localize component looked up on this same GameObject in Awake.
    /// </summary>
    private Localize localise;

    private void OnEnable()
    {
        // Each subscription uses a new delegate instance. Removal in OnDisable still works because
        // C# delegates compare equal by target and method, not by instance.
        EventManager.OnSetCampaign += new EventManager.GenericDelegate<int>(this.EventManager_SetCampaign);
        EventManager.OnSetMission += new EventManager.GenericDelegate<int>(this.EventManager_SetMission);
        EventManager.OnSetSpecialMission += new EventManager.GenericDelegate<int>(this.EventManager_SetSpecialMission);
        // Campaign 0 maps to mission 1 in EventManager_SetCampaign, so enabling the panel
        // immediately shows the first episode's opening mission.
        this.EventManager_SetCampaign(0);
    }

    private void OnDisable()
    {
        // Unsubscribing here stops a disabled or destroyed panel from receiving events and writing
        // into its Text fields.
        EventManager.OnSetCampaign -= new EventManager.GenericDelegate<int>(this.EventManager_SetCampaign);
        EventManager.OnSetMission -= new EventManager.GenericDelegate<int>(this.EventManager_SetMission);
        EventManager.OnSetSpecialMission -= new EventManager.GenericDelegate<int>(this.EventManager_SetSpecialMission);
    }

    private void Awake()
    {
        // Unity runs Awake before the first OnEnable, so this lookup is done before the initial
        // EventManager_SetCampaign call.
        this.localise = base.GetComponent<Localize>();
    }

    /// <summary>
    /// Overwrites SubTitle and Description on Database missions whose Title is exactly one of
    /// "Mission 1" through "Mission 29". Missions with any other Title are left untouched. The
    /// changes land in the shared Database, so any later reader of those fields sees the new text,
    /// including the key-less branches of EventManager_SetMission.
    /// </summary>
    private void MissonModifier()
    {
        // Fields are assigned through the foreach variable, which C# only allows for a reference
        // type. So MissionDataObject is a class, and these are the Database's own objects, not
        // copies.
        foreach (MissionDataObject missionData in WelbeVel.Singleton<Database>.Instance.Missions)
        {
            // Comparisons are exact and case-sensitive. A Title such as "mission 1" or "Mission 1
            // " falls through every branch unchanged.
            if (missionData.Title == "Mission 1")
            {
                // Only the mission 1 branch logs, so one log line per matching mission 1 entry
                // confirms the rewrite ran.
                Debug.Log("已经修改");
                missionData.SubTitle = "卑微的开始";
                missionData.Description = "- 到达目的地";
            }
            else if (missionData.Title == "Mission 2")
            {
                missionData.SubTitle = "了解你的敌人";
                missionData.Description = "- 使用坦克和武器";
            }
            else if (missionData.Title == "Mission 3")
            {
                missionData.SubTitle = "空地";
                missionData.Description = "- 清除敌人封锁";
            }
            else if (missionData.Title == "Mission 4")
            {
                missionData.SubTitle = "第一次接触";
                missionData.Description = "- 击退敌人的进攻";
            }
            else if (missionData.Title == "Mission 5")
            {
                missionData.SubTitle = "解放";
                missionData.Description = "- 自由的村庄";
            }
            else if (missionData.Title == "Mission 6")
            {
                missionData.SubTitle = "坚守阵地";
                missionData.Description = "- 捍卫你的立场";
            }
            else if (missionData.Title == "Mission 7")
            {
                missionData.SubTitle = "第一次打击";
                missionData.Description = "- 摧毁高射炮";
            }
            else if (missionData.Title == "Mission 8")
            {
                missionData.SubTitle = "运输线";
                missionData.Description = "- 护送车队穿过敌人";
            }
            else if (missionData.Title == "Mission 9")
            {
                missionData.SubTitle = "未选择的路";
                missionData.Description = "- 清除所有敌人的桥梁";
            }
            else if (missionData.Title == "Mission 10")
            {
                missionData.SubTitle = "破坏活动";
                missionData.Description = "- 摧毁炸弹";
            }
            else if (missionData.Title == "Mission 11")
            {
                missionData.SubTitle = "铁锤和铁砧";
                // Mission 11 receives the same Description text as Mission 5.
                missionData.Description = "- 自由的村庄";
            }
            else if (missionData.Title == "Mission 12")
            {
                missionData.SubTitle = "还击";
                missionData.Description = "- 清除敌人封锁";
            }
            else if (missionData.Title == "Mission 13")
            {
                missionData.SubTitle = "最后的防线";
                missionData.Description = "- 摧毁敌人的营地";
            }
            else if (missionData.Title == "Mission 14")
            {
                missionData.SubTitle = "拦截";
                missionData.Description = "- 营救被俘的盟友";
            }
            else if (missionData.Title == "Mission 15")
            {
                missionData.SubTitle = "操控盾墙";
                missionData.Description = "- 护送盟军护航队";
            }
            else if (missionData.Title == "Mission 16")
            {
                missionData.SubTitle = "出其不意的攻击";
                missionData.Description = "- 占领油库";
            }
            else if (missionData.Title == "Mission 17")
            {
                missionData.SubTitle = "滩头阵地";
                missionData.Description = "- 保卫油库";
            }
            else if (missionData.Title == "Mission 18")
            {
                missionData.SubTitle = "解决";
                missionData.Description = "- 摧毁所有敌人巡逻队";
            }
            else if (missionData.Title == "Mission 19")
            {
                missionData.SubTitle = "全面进攻";
                missionData.Description = "- 接管仓库";
            }
            else if (missionData.Title == "Mission 20")
            {
                missionData.SubTitle = "坚定的守护";
                missionData.Description = "- 摧毁敌军车队";
            }
            else if (missionData.Title == "Mission 21")
            {
                missionData.SubTitle = "转折点";
                missionData.Description = "- 占领敌人的飞机场";
            }
            else if (missionData.Title == "Mission 22")
            {
                missionData.SubTitle = "泰坦的冲突";
                // Mission 22 receives the same Description text as Mission 7.
                missionData.Description = "- 摧毁高射炮";
            }
            else if (missionData.Title == "Mission 23")
            {
                missionData.SubTitle = "最后一击";
                missionData.Description = "- 解放的城市";
            }
            else if (missionData.Title == "Mission 24")
            {
                missionData.SubTitle = "最后的坚持";
                missionData.Description = "- 保卫这座城市";
            }
            else if (missionData.Title == "Mission 25")
            {
                missionData.SubTitle = "伏击";
                missionData.Description = "- 承受伏击";
            }
            else if (missionData.Title == "Mission 26")
            {
                missionData.SubTitle = "反攻";
                missionData.Description = "- 夺回这座城市";
            }
            else if (missionData.Title == "Mission 27")
            {
                missionData.SubTitle = "城市护航";
                missionData.Description = "- 护送你的朋友到另一个城市";
            }
            else if (missionData.Title == "Mission 28")
            {
                missionData.SubTitle = "得宝进攻";
                missionData.Description = "- 收回仓库";
            }
            else if (missionData.Title == "Mission 29")
            {
                missionData.SubTitle = "得宝国防";
                missionData.Description = "- 保卫得宝";
            }
        }
    }
    
    /// <summary>
    /// Shows the campaign mission at index item, called from the OnSetMission event and from
    /// EventManager_SetCampaign. It formats the number heading, resolves the title and then the
    /// description (each from a localisation key or the raw field), clears the overview, and shows
    /// the reward for the current difficulty.
    /// </summary>
    private void EventManager_SetMission(int item)
    {
        // The result is dereferenced right away, so item must be an index GetMission resolves to a
        // mission.
        MissionDataObject missionDataObject = WelbeVel.Singleton<Database>.Instance.GetMission(item);
        // String.Replace swaps every % in the localised template for the index. For example, a
        // template "Mission %" with item 4 gives "Mission 4".
        DescriptionComponents.missionNumber.text = ScriptLocalization.Get("Missions Screen/Mission Text").Replace("%", item.ToString());
        // With no title key, the raw SubTitle is shown as stored and the English-to-Chinese swap
        // below is skipped. It may still be Chinese if MissonModifier already rewrote it.
        if (string.IsNullOrEmpty(missionDataObject.TitleLocalisationID))
        {
            DescriptionComponents.missionTitle.text = missionDataObject.SubTitle;
        }
        else
        {
            // The localised title is written first and then read back for comparison. An exact
            // match with a listed English title is overwritten; any other localised text stays as
            // is.
            DescriptionComponents.missionTitle.text = ScriptLocalization.Get(missionDataObject.TitleLocalisationID);
            if(DescriptionComponents.missionTitle.text == "Humble Beginnings")
            {
                DescriptionComponents.missionTitle.text = "卑微的开始";
            }
            else if(DescriptionComponents.missionTitle.text == "Know Your Enemy")
            {
                DescriptionComponents.missionTitle.text = "了解你的敌人";
            }
            else if(DescriptionComponents.missionTitle.text == "The Escape")
            {
                // "The Escape" maps to the same text MissonModifier gives Mission 3, so the keyed
                // and key-less paths show matching titles.
                DescriptionComponents.missionTitle.text = "空地";
            }
            else if(DescriptionComponents.missionTitle.text == "First Engagement")
            {
                DescriptionComponents.missionTitle.text = "第一次接触";
            }
            else if(DescriptionComponents.missionTitle.text == "Liberation")
            {
                DescriptionComponents.missionTitle.text = "解放";
            }
            else if(DescriptionComponents.missionTitle.text == "Stand Your Ground")
            {
                DescriptionComponents.missionTitle.text = "坚守阵地";
            }
            else if(DescriptionComponents.missionTitle.text == "First Strike")
            {
                DescriptionComponents.missionTitle.text = "第一次打击";
            }
            else if(DescriptionComponents.missionTitle.text == "Supply Line")
            {
                DescriptionComponents.missionTitle.text = "运输线";
            }
            else if(DescriptionComponents.missionTitle.text == "The Road Not Taken")
            {
                DescriptionComponents.missionTitle.text = "未选择的路";
            }
            else if(DescriptionComponents.missionTitle.text == "Sabotage")
            {
                DescriptionComponents.missionTitle.text = "破坏活动";
            }
            else if(DescriptionComponents.missionTitle.text == "Hammer and Anvil")
            {
                DescriptionComponents.missionTitle.text = "铁锤和铁砧";
            }
            else if(DescriptionComponents.missionTitle.text == "Counter-Attack")
            {
                // "Counter-Attack" and "Counter attack" further down are distinct exact keys that
                // produce different replacements, so spelling and case in the localisation data
                // decide which one appears.
                DescriptionComponents.missionTitle.text = "还击";
            }
            else if(DescriptionComponents.missionTitle.text == "Final Defense")
            {
                DescriptionComponents.missionTitle.text = "最后的防线";
            }
            else if(DescriptionComponents.missionTitle.text == "Interception")
            {
                DescriptionComponents.missionTitle.text = "拦截";
            }
            else if(DescriptionComponents.missionTitle.text == "Operation Shieldwall")
            {
                DescriptionComponents.missionTitle.text = "操控盾墙";
            }
            else if(DescriptionComponents.missionTitle.text == "Surprise Attack")
            {
                DescriptionComponents.missionTitle.text = "出其不意的攻击";
            }
            else if(DescriptionComponents.missionTitle.text == "Beachhead")
            {
                DescriptionComponents.missionTitle.text = "滩头阵地";
            }
            else if(DescriptionComponents.missionTitle.text == "True Resolve")
            {
                DescriptionComponents.missionTitle.text = "解决";
            }
            else if(DescriptionComponents.missionTitle.text == "Full Scale Assault")
            {
                DescriptionComponents.missionTitle.text = "全面进攻";
            }
            else if(DescriptionComponents.missionTitle.text == "Stalwart Guardian")
            {
                DescriptionComponents.missionTitle.text = "坚定的守护";
            }
            else if(DescriptionComponents.missionTitle.text == "The Turning Point")
            {
                DescriptionComponents.missionTitle.text = "转折点";
            }
            else if(DescriptionComponents.missionTitle.text == "Clash of Titans")
            {
                DescriptionComponents.missionTitle.text = "泰坦的冲突";
            }
            else if(DescriptionComponents.missionTitle.text == "The Final Blow")
            {
                DescriptionComponents.missionTitle.text = "最后一击";
            }
            else if(DescriptionComponents.missionTitle.text == "The Last Stand")
            {
                DescriptionComponents.missionTitle.text = "最后的坚持";
            }
            else if(DescriptionComponents.missionTitle.text == "The Ambush")
            {
                DescriptionComponents.missionTitle.text = "伏击";
            }
            else if(DescriptionComponents.missionTitle.text == "Counter attack")
            {
                DescriptionComponents.missionTitle.text = "反攻";
            }
            else if(DescriptionComponents.missionTitle.text == "City escort")
            {
                DescriptionComponents.missionTitle.text = "城市护航";
            }
            else if(DescriptionComponents.missionTitle.text == "Depot offensive")
            {
                DescriptionComponents.missionTitle.text = "得宝进攻";
            }
            else if(DescriptionComponents.missionTitle.text == "Depot Defence")
            {
                // The match uses the exact spelling "Depot Defence"; any other spelling or casing
                // keeps the localised text.
                DescriptionComponents.missionTitle.text = "得宝国防";
            }
        }
        // Same two-branch pattern as the title: the raw Description when no key is set, otherwise
        // the localised text followed by exact-match replacement.
        if (string.IsNullOrEmpty(missionDataObject.DescriptionLocalisationID))
        {
            DescriptionComponents.missionDescription.text = missionDataObject.Description;
        }
        else
        {
            DescriptionComponents.missionDescription.text = ScriptLocalization.Get(missionDataObject.DescriptionLocalisationID);
            if(DescriptionComponents.missionDescription.text == "- Reach the target destination")
            {
                DescriptionComponents.missionDescription.text = "- 到达目的地";
            }
            else if(DescriptionComponents.missionDescription.text == "- Use tank weapons and tools")
            {
                DescriptionComponents.missionDescription.text = "- 使用坦克和武器";
            }
            else if(DescriptionComponents.missionDescription.text == "- Clear the blockade")
            {
                DescriptionComponents.missionDescription.text = "- 清除敌人封锁";
            }
            else if(DescriptionComponents.missionDescription.text == "- Push back the enemy advance")
            {
                DescriptionComponents.missionDescription.text = "- 击退敌人的进攻";
            }
            else if(DescriptionComponents.missionDescription.text == "- Free the village")
            {
                // "- Free the village" is reached by more than one mission, matching
                // MissonModifier giving Missions 5 and 11 the same description.
                DescriptionComponents.missionDescription.text = "- 自由的村庄";
            }
            else if(DescriptionComponents.missionDescription.text == "- Defend your position")
            {
                DescriptionComponents.missionDescription.text = "- 捍卫你的立场";
            }
            else if(DescriptionComponents.missionDescription.text == "- Destroy the anti-aircraft guns")
            {
                DescriptionComponents.missionDescription.text = "- 摧毁高射炮";
            }
            else if(DescriptionComponents.missionDescription.text == "- Escort the convoy through enemy territory")
            {
                DescriptionComponents.missionDescription.text = "- 护送车队穿过敌人";
            }
            else if(DescriptionComponents.missionDescription.text == "- Clear the bridge of all enemies")
            {
                DescriptionComponents.missionDescription.text = "- 清除所有敌人的桥梁";
            }
            else if(DescriptionComponents.missionDescription.text == "- Destroy the bomb caches")
            {
                DescriptionComponents.missionDescription.text = "- 摧毁炸弹";
            }
            else if(DescriptionComponents.missionDescription.text == "- Destroy the enemy encampment")
            {
                DescriptionComponents.missionDescription.text = "- 摧毁敌人的营地";
            }
            else if(DescriptionComponents.missionDescription.text == "- Rescue captive allies")
            {
                DescriptionComponents.missionDescription.text = "- 营救被俘的盟友";
            }
            else if(DescriptionComponents.missionDescription.text == "- Escort the Allied convoy")
            {
                DescriptionComponents.missionDescription.text = "- 护送盟军护航队";
            }
            else if(DescriptionComponents.missionDescription.text == "- Capture the oil depot")
            {
                DescriptionComponents.missionDescription.text = "- 占领油库";
            }
            else if(DescriptionComponents.missionDescription.text == "- Defend the oil depot")
            {
                DescriptionComponents.missionDescription.text = "- 保卫油库";
            }
            else if(DescriptionComponents.missionDescription.text == "- Destroy all enemy patrols")
            {
                DescriptionComponents.missionDescription.text = "- 摧毁所有敌人巡逻队";
            }
            else if(DescriptionComponents.missionDescription.text == "- Take over the storage depot")
            {
                DescriptionComponents.missionDescription.text = "- 接管仓库";
            }
            else if(DescriptionComponents.missionDescription.text == "- Destroy the enemy convoy")
            {
                DescriptionComponents.missionDescription.text = "- 摧毁敌军车队";
            }
            else if(DescriptionComponents.missionDescription.text == "- Take over the enemy airfield")
            {
                DescriptionComponents.missionDescription.text = "- 占领敌人的飞机场";
            }
            else if(DescriptionComponents.missionDescription.text == "- Destroy the Anti-Aircraft guns")
            {
                // Differs from the earlier anti-aircraft entry only in letter case. Both are
                // listed because the comparison is case-sensitive, and both produce the same text.
                DescriptionComponents.missionDescription.text = "- 摧毁高射炮";
            }
            else if(DescriptionComponents.missionDescription.text == "- Liberate the city")
            {
                DescriptionComponents.missionDescription.text = "- 解放的城市";
            }
            else if(DescriptionComponents.missionDescription.text == "- Defend the city")
            {
                DescriptionComponents.missionDescription.text = "- 保卫这座城市";
            }
            else if(DescriptionComponents.missionDescription.text == "- Withstand the ambush")
            {
                DescriptionComponents.missionDescription.text = "- 承受伏击";
            }
            else if(DescriptionComponents.missionDescription.text == "- Retake the city")
            {
                DescriptionComponents.missionDescription.text = "- 夺回这座城市";
            }
            else if(DescriptionComponents.missionDescription.text == "- Escort your friendlies to the other city")
            {
                DescriptionComponents.missionDescription.text = "- 护送你的朋友到另一个城市";
            }
            else if(DescriptionComponents.missionDescription.text == "- Take back the depot")
            {
                DescriptionComponents.missionDescription.text = "- 收回仓库";
            }
            else if(DescriptionComponents.missionDescription.text == "- Defend the depot")
            {
                DescriptionComponents.missionDescription.text = "- 保卫得宝";
            }
        }
        // Cleared on each selection so overview text from an earlier mission never remains.
        DescriptionComponents.missionOverview.text = string.Empty;
       
        int coins;
        int gems;
        
        // GetReward fills coins and gems through out parameters for the difficulty stored on the
        // LoadInScenes singleton.
        missionDataObject.GetReward(WelbeVel.Singleton<LoadInScenes>.Instance.Difficulty, out coins, out gems);
        // A level already completed on this difficulty pays less. Coins are halved with integer
        // division and gems are dropped: 250 coins and 3 gems become 125 and 0, and 5 coins become
        // 2.
        if (LevelManager.IsLevelCompleted(item, WelbeVel.Singleton<LoadInScenes>.Instance.Difficulty))
        {
            coins /= 2;
            gems = 0;
        }
        // The gold field shows the gem count and the money field shows coins.
        DescriptionComponents.gold.text = gems.ToString();
        DescriptionComponents.money.text = coins.ToString();
        
        
    }
    
    /// <summary>
    /// Counterpart of EventManager_SetMission for special missions, with the same number, overview
    /// and reward steps. The English swap here applies to the key-less raw SubTitle and Description
    /// rather than to localised text. Only one title and one description are recognised.
    /// </summary>
    private void EventManager_SetSpecialMission(int item)
    {
        SpecialMissionDataObject specialMissionDataObject = WelbeVel.Singleton<Database>.Instance.GetSpecialMission(item);
        // Uses the same mission-number template, so the heading shows the special-mission index.
        DescriptionComponents.missionNumber.text = ScriptLocalization.Get("Missions Screen/Mission Text").Replace("%", item.ToString());
        if (string.IsNullOrEmpty(specialMissionDataObject.TitleLocalisationID))
        {
            DescriptionComponents.missionTitle.text = specialMissionDataObject.SubTitle;
            // Runs only when the special mission has no title key. A localised title is shown
            // unaltered.
            if(DescriptionComponents.missionTitle.text == "Operation X: Strike Back")
            {
                DescriptionComponents.missionTitle.text = "X行动:反击";
            }
        }
        else
        {
            DescriptionComponents.missionTitle.text = ScriptLocalization.Get(specialMissionDataObject.TitleLocalisationID);
        }
        if (string.IsNullOrEmpty(specialMissionDataObject.DescriptionLocalisationID))
        {
            DescriptionComponents.missionDescription.text = specialMissionDataObject.Description;
            if(DescriptionComponents.missionDescription.text == "- Take revenge on those who wronged you")
            {
                DescriptionComponents.missionDescription.text = "- 反击那些敌人";
            }
        }
        else
        {
            DescriptionComponents.missionDescription.text = ScriptLocalization.Get(specialMissionDataObject.DescriptionLocalisationID);
        }
        DescriptionComponents.missionOverview.text = string.Empty;
        int coins;
        int gems;
        specialMissionDataObject.GetReward(WelbeVel.Singleton<LoadInScenes>.Instance.Difficulty, out coins, out gems);
        // Completion is checked with the special-mission query, then the same halving rule
        // applies: for example, 9 coins become 4 and gems become 0.
        if (LevelManager.IsSpecialMissioncompleted(item, WelbeVel.Singleton<LoadInScenes>.Instance.Difficulty))
        {
            coins /= 2;
            gems = 0;
        }
        DescriptionComponents.gold.text = gems.ToString();
        DescriptionComponents.money.text = coins.ToString();
    }

    /// <summary>
    /// item is zero-based. The heading key is built as "Episodes/Episode 0" + (item + 1) + "
    /// Title", so item 2 gives "Episodes/Episode 03 Title". The 0 is literal, so item 9 would build
    /// "Episode 010".
    /// </summary>
    private void EventManager_SetCampaign(int item)
    {
        // In special-mission mode the heading is a fixed, unlocalised string. The switch below
        // runs either way, so a campaign mission is still loaded into the fields.
        if (WelbeVel.Singleton<LoadInScenes>.Instance.isSpecialMission)
            DescriptionComponents.episodeTitle.text = "Special Missions";
        else
            DescriptionComponents.episodeTitle.text = ScriptLocalization.Get("Episodes/Episode 0" + (item + 1) + " Title");
       
        // Maps each episode to its first mission index: episodes 1 to 5 start at missions 1, 4, 9,
        // 14 and 19. Any other item, such as 5 or -1, matches no case and leaves the mission
        // fields as they were.
        switch (item + 1)
        {
            case 1:
                this.EventManager_SetMission(1);
                break;
            case 2:
                this.EventManager_SetMission(4);
                break;
            case 3:
                this.EventManager_SetMission(9);
                break;
            case 4:
                this.EventManager_SetMission(14);
                break;
            case 5:
                this.EventManager_SetMission(19);
                break;
        }
    }
    

    /// <summary>
    /// Serializable type that declares no members.
    /// </summary>
    [Serializable]
    public class MissionReward
    {
    }
    
    /// <summary>
    /// Serializable type that declares no members.
    /// </summary>
    [Serializable]
    public class missiondata
    {
    }
    
    /// <summary>
    /// Serializable so Unity shows and saves these Text references on the DescriptionComponents
    /// field in the inspector.
    /// </summary>
    [Serializable]
    public class Components
    {
        public Text episodeTitle;
        public Text missionNumber;
        public Text missionTitle;
        public Text missionDescription;
        public Text missionOverview;
        /// <summary>
        /// Receives the gem count from both mission handlers.
        /// </summary>
        public Text gold;
        /// <summary>
        /// Receives the coin count from both mission handlers.
        /// </summary>
        public Text money;
    }
    
    
}
