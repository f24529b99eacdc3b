/*
 * Runs the daily missions panel: it keeps two randomly picked missions, a countdown to the next
 * UTC midnight, and a pool of rerolls, all persisted through SecurePlayerPrefs. Awake loads or
 * seeds the stored state, resets the day if the deadline has passed, and fills both mission
 * panels. Update redraws the countdown every frame and calls RefreshDay once the deadline is
 * reached. Rerolls, whether bought with an ad or not, replace one slot and spend one reroll.
 * StartMission1 and StartMission2 pass the chosen mission and difficulty on to EventManager and
 * LoadInScenes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel;
using WelbeVel.Ads;
using WelbeVel.TimeTools;

public partial class DailyMissionsHandler : MonoBehaviour
{
	/// <summary>
	/// Pool of missions to draw from; the stored "dailyMission1Number" and "dailyMission2Number"
	/// are indices into it, drawn with Random.Range(0, missions.Length), so they run from 0 to
	/// Length - 1.
	/// </summary>
	public MissionDataObject[] missions;
	public Descriptions DescriptionComponentsMission1;
	public Descriptions DescriptionComponentsMission2;
	/// <summary>
	/// Every Text in this array shows the same countdown string.
	/// </summary>
	public Text[] timers;
	public Text[] rerollCounters;
	/// <summary>
	/// Update hides these once missionRerolls reaches zero or below; only RefreshDay shows them
	/// again.
	/// </summary>
	public GameObject[] rerollObj;
	/// <summary>
	/// The two overlays are active while their mission is marked completed; Update hides both
	/// status texts when neither overlay is active.
	/// </summary>
	public GameObject mission1Deactive;
	public GameObject mission2Deactive;
	public GameObject missionsCompletedText;
	public GameObject refreshText;

	private DateTime currentTime;
	/// <summary>
	/// Deadline for the current day: midnight at the start of the next UTC day, persisted under
	/// "tomorrow" as the string form of DateTime.ToBinary.
	/// </summary>
	private DateTime tomorrow;
	/// <summary>
	/// In-memory copy of the "missionRerolls" pref; every change is written back right away.
	/// </summary>
	private int missionRerolls;
	private MissionDataObject currentMission1;
	private MissionDataObject currentMission2;
	/// <summary>
	/// Difficulty 0 selects the easy reward, 1 the medium reward and anything else the hard one; it
	/// stays 0 until SetMission1Difficulty or SetMission2Difficulty is called.
	/// </summary>
	private int mission1Difficulty;
	private int mission2Difficulty;
	private string mission1Name;
	private string mission2Name;

	public static event Action OnDoneHandler;

	/// <summary>
	/// Polls the clock every frame instead of using a timer, so a deadline that passes while the
	/// panel is open is still caught.
	/// </summary>
	private void Update()
	{
		this.currentTime = ProtectedTime.GetUTCTime();
		// Hours leaves out whole days, and the parts are not zero-padded: 2 h 5 min 7 s left shows
		// as "2:5:7".
		int hours = (this.tomorrow - this.currentTime).Hours;
		int minutes = (this.tomorrow - this.currentTime).Minutes;
		int seconds = (this.tomorrow - this.currentTime).Seconds;
		for (int i = 0; i < this.timers.Length; i++)
		{
			this.timers[i].text = string.Concat(new string[]
			{
				hours.ToString(),
				":",
				minutes.ToString(),
				":",
				seconds.ToString()
			});
		}
		// RefreshDay moves the deadline forward a day, so this fires once per day and not on every
		// later frame.
		if (this.currentTime.Subtract(this.tomorrow).TotalSeconds > 0.0)
		{
			this.RefreshDay();
		}
		if (this.missionRerolls <= 0)
		{
			for (int j = 0; j < this.rerollObj.Length; j++)
			{
				this.rerollObj[j].SetActive(false);
			}
		}
		if (!this.mission1Deactive.activeSelf && !this.mission2Deactive.activeSelf)
		{
			this.missionsCompletedText.SetActive(false);
			this.refreshText.SetActive(false);
		}
	}

	/// <summary>
	/// Loads the persisted state. The steps run in a set order: seed the prefs, read the deadline,
	/// reset an expired day, apply the completion flags, and then fill the panels.
	/// </summary>
	private void Awake()
	{
		this.currentTime = ProtectedTime.GetUTCTime();
		// An empty "tomorrow" key means the first run, so every key gets seeded: 3 rerolls, both
		// missions not completed, and two random mission indices.
		if (string.IsNullOrEmpty(SecurePlayerPrefs.GetString("tomorrow", string.Empty)))
		{
			// Date cuts the time back to midnight: at 14:30 UTC the deadline becomes 00:00 of the
			// next day.
			DateTime dateTime = ProtectedTime.GetUTCTime().AddDays(1.0).Date;
			string value = dateTime.ToBinary().ToString();
			SecurePlayerPrefs.SetString("tomorrow", value);
			SecurePlayerPrefs.SetInt("missionRerolls", 3);
			SecurePlayerPrefs.SetInt("dailyMission1Completed", 0);
			SecurePlayerPrefs.SetInt("dailyMission2Completed", 0);
			SecurePlayerPrefs.SetInt("dailyMission1Number", UnityEngine.Random.Range(0, this.missions.Length));
			SecurePlayerPrefs.SetInt("dailyMission2Number", UnityEngine.Random.Range(0, this.missions.Length));
		}
		string tomorrowText = SecurePlayerPrefs.GetString("tomorrow", string.Empty);
		// The stored string must hold a number from ToBinary; anything else makes Convert.ToInt64
		// throw.
		long dataBinary = Convert.ToInt64(tomorrowText);
		this.tomorrow = DateTime.FromBinary(dataBinary);
		this.missionRerolls = SecurePlayerPrefs.GetInt("missionRerolls", 0);
		for (int i = 0; i < this.rerollCounters.Length; i++)
		{
			this.rerollCounters[i].text = this.missionRerolls.ToString();
		}
		// This check comes before the completion flags are read, so an expired day clears them
		// before they can turn the overlays on.
		TimeSpan timeSpan = this.currentTime.Subtract(this.tomorrow);
		if (timeSpan.TotalSeconds > 0.0)
		{
			this.RefreshDay();
			UnityEngine.Debug.Log("The day has passed :" + timeSpan);
		}
		if (SecurePlayerPrefs.GetInt("dailyMission1Completed", 0) == 1)
		{
			this.refreshText.SetActive(true);
			this.mission1Deactive.SetActive(true);
		}
		if (SecurePlayerPrefs.GetInt("dailyMission2Completed", 0) == 1)
		{
			this.refreshText.SetActive(true);
			this.mission2Deactive.SetActive(true);
		}
		// With both missions done, the refresh hint shows while rerolls remain; otherwise the
		// all-completed text shows and both overlays stay on.
		if (SecurePlayerPrefs.GetInt("dailyMission1Completed", 0) == 1 && SecurePlayerPrefs.GetInt("dailyMission2Completed", 0) == 1)
		{
			if (this.missionRerolls > 0)
			{
				this.refreshText.SetActive(true);
				this.missionsCompletedText.SetActive(false);
			}
			else
			{
				this.refreshText.SetActive(false);
				this.missionsCompletedText.SetActive(true);
				this.mission1Deactive.SetActive(true);
				this.mission2Deactive.SetActive(true);
			}
		}
		this.SetMission1(SecurePlayerPrefs.GetInt("dailyMission1Number", 0));
		// This check runs after slot 1 is filled but before slot 2, so only slot 2 is drawn again,
		// and only once.
		if (SecurePlayerPrefs.GetInt("dailyMission1Number", 0) == SecurePlayerPrefs.GetInt("dailyMission2Number", 0))
		{
			SecurePlayerPrefs.SetInt("dailyMission2Number", UnityEngine.Random.Range(0, this.missions.Length));
		}
		this.SetMission2(SecurePlayerPrefs.GetInt("dailyMission2Number", 0));
		this.TranslateTexts();
	}

	/// <summary>
	/// Walks the active RectTransforms under this object and swaps known English labels for Chinese
	/// text, matching on both the object name and the current text. A label that has already been
	/// replaced no longer matches, so a second pass changes nothing. Objects named "FreeStuff (1)"
	/// and "FreeStuff (2)" are hidden.
	/// </summary>
	private void TranslateTexts()
	{
		RectTransform[] componentsInChildren = base.gameObject.GetComponentsInChildren<RectTransform>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			if (componentsInChildren[i].gameObject.name == "Text" && componentsInChildren[i].transform.GetComponent<Text>().text == "Start Mission")
			{
				componentsInChildren[i].transform.GetComponent<Text>().text = "开始任务";
			}
			else if (componentsInChildren[i].gameObject.name == "Text" && componentsInChildren[i].transform.GetComponent<Text>().text == "MISSION 2")
			{
				componentsInChildren[i].transform.GetComponent<Text>().text = "任务 2";
			}
			else if (componentsInChildren[i].gameObject.name == "Text" && componentsInChildren[i].transform.GetComponent<Text>().text == "MISSION 1")
			{
				componentsInChildren[i].transform.GetComponent<Text>().text = "任务 1";
			}
			else if (componentsInChildren[i].gameObject.name == "MISSION_NAME" && componentsInChildren[i].transform.GetComponent<Text>().text == "MISSION NAME")
			{
				componentsInChildren[i].transform.GetComponent<Text>().text = "任务名称";
			}
			else if (componentsInChildren[i].gameObject.name == "Objectives" && componentsInChildren[i].transform.GetComponent<Text>().text == "- Mission Completed")
			{
				componentsInChildren[i].transform.GetComponent<Text>().text = "- 任务完成";
			}
			else if (componentsInChildren[i].gameObject.name == "TimeText" && componentsInChildren[i].transform.GetComponent<Text>().text == "Time until next mission:")
			{
				componentsInChildren[i].transform.GetComponent<Text>().text = "距离下次任务还有:";
			}
			else if (componentsInChildren[i].gameObject.name == "TimeText (1)" && componentsInChildren[i].transform.GetComponent<Text>().text == "Time until next mission:")
			{
				componentsInChildren[i].transform.GetComponent<Text>().text = "距离下次任务还有:";
			}
			else if (componentsInChildren[i].gameObject.name == "FreeStuff (1)")
			{
				componentsInChildren[i].gameObject.SetActive(false);
			}
			else if (componentsInChildren[i].gameObject.name == "FreeStuff (2)")
			{
				componentsInChildren[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Fills the slot 1 panel from the mission's SubTitle and Description, then overrides both with
	/// Chinese text for the titles listed below. It shows the difficulty 0 reward, with the soft
	/// amount doubled: an EasyMoneyReward of 150 shows as 300.
	/// </summary>
	private void SetMission1(int mission)
	{
		this.currentMission1 = this.missions[mission];
		this.DescriptionComponentsMission1.missionName.text = this.currentMission1.SubTitle;
		this.DescriptionComponentsMission1.missionDescription.text = this.currentMission1.Description;
		if (this.currentMission1.Title == "Mission 8")
		{
			this.DescriptionComponentsMission1.missionName.text = "运输线";
			this.DescriptionComponentsMission1.missionDescription.text = "- 护送车队穿过敌方领土";
		}
		else if (this.currentMission1.Title == "Mission 9")
		{
			this.DescriptionComponentsMission1.missionName.text = "未选择的路";
			this.DescriptionComponentsMission1.missionDescription.text = "- 清除所有敌人的桥梁";
		}
		else if (this.currentMission1.Title == "Mission 10")
		{
			this.DescriptionComponentsMission1.missionName.text = "破坏活动";
			this.DescriptionComponentsMission1.missionDescription.text = "- 摧毁炸弹";
		}
		else if (this.currentMission1.Title == "Mission 16")
		{
			this.DescriptionComponentsMission1.missionName.text = "出其不意的攻击";
			this.DescriptionComponentsMission1.missionDescription.text = "- 占领油库";
		}
		else if (this.currentMission1.Title == "Mission 15")
		{
			this.DescriptionComponentsMission1.missionName.text = "操控盾墙";
			this.DescriptionComponentsMission1.missionDescription.text = "- 护送盟军护航队";
		}
		else if (this.currentMission1.Title == "Mission 17")
		{
			this.DescriptionComponentsMission1.missionName.text = "滩头阵地";
			this.DescriptionComponentsMission1.missionDescription.text = "- 保卫油库";
		}
		else if (this.currentMission1.Title == "Mission 22")
		{
			this.DescriptionComponentsMission1.missionName.text = "泰坦的冲突";
			this.DescriptionComponentsMission1.missionDescription.text = "- 摧毁高射炮";
		}
		else if (this.currentMission1.Title == "Mission 24")
		{
			this.DescriptionComponentsMission1.missionName.text = "最后的坚持";
			this.DescriptionComponentsMission1.missionDescription.text = "- 保卫这座城市";
		}
		else if (this.currentMission1.Title == "Mission 23")
		{
			this.DescriptionComponentsMission1.missionName.text = "最后一击";
			this.DescriptionComponentsMission1.missionDescription.text = "- 解放的城市";
		}
		int soft;
		int hard;
		this.currentMission1.GetReward(0, out soft, out hard);
		soft *= 2;
		this.DescriptionComponentsMission1.gold.text = hard.ToString();
		this.DescriptionComponentsMission1.Money.text = soft.ToString();
	}

	/// <summary>
	/// Same as SetMission1, but for the slot 2 panel and currentMission2.
	/// </summary>
	private void SetMission2(int mission)
	{
		this.currentMission2 = this.missions[mission];
		this.DescriptionComponentsMission2.missionName.text = this.currentMission2.SubTitle;
		this.DescriptionComponentsMission2.missionDescription.text = this.currentMission2.Description;
		if (this.currentMission2.Title == "Mission 8")
		{
			this.DescriptionComponentsMission2.missionName.text = "运输线";
			this.DescriptionComponentsMission2.missionDescription.text = "- 护送车队穿过敌方领土";
		}
		else if (this.currentMission2.Title == "Mission 9")
		{
			this.DescriptionComponentsMission2.missionName.text = "未选择的路";
			this.DescriptionComponentsMission2.missionDescription.text = "- 清除所有敌人的桥梁";
		}
		else if (this.currentMission2.Title == "Mission 10")
		{
			this.DescriptionComponentsMission2.missionName.text = "破坏活动";
			this.DescriptionComponentsMission2.missionDescription.text = "- 摧毁炸弹";
		}
		else if (this.currentMission2.Title == "Mission 16")
		{
			this.DescriptionComponentsMission2.missionName.text = "出其不意的攻击";
			this.DescriptionComponentsMission2.missionDescription.text = "- 占领油库";
		}
		else if (this.currentMission2.Title == "Mission 15")
		{
			this.DescriptionComponentsMission2.missionName.text = "操控盾墙";
			this.DescriptionComponentsMission2.missionDescription.text = "- 护送盟军护航队";
		}
		else if (this.currentMission2.Title == "Mission 17")
		{
			this.DescriptionComponentsMission2.missionName.text = "滩头阵地";
			this.DescriptionComponentsMission2.missionDescription.text = "- 保卫油库";
		}
		else if (this.currentMission2.Title == "Mission 22")
		{
			this.DescriptionComponentsMission2.missionName.text = "泰坦的冲突";
			this.DescriptionComponentsMission2.missionDescription.text = "- 摧毁高射炮";
		}
		else if (this.currentMission2.Title == "Mission 24")
		{
			this.DescriptionComponentsMission2.missionName.text = "最后的坚持";
			this.DescriptionComponentsMission2.missionDescription.text = "- 保卫这座城市";
		}
		else if (this.currentMission2.Title == "Mission 23")
		{
			this.DescriptionComponentsMission2.missionName.text = "最后一击";
			this.DescriptionComponentsMission2.missionDescription.text = "- 解放的城市";
		}
		int soft;
		int hard;
		this.currentMission2.GetReward(0, out soft, out hard);
		soft *= 2;
		this.DescriptionComponentsMission2.gold.text = hard.ToString();
		this.DescriptionComponentsMission2.Money.text = soft.ToString();
	}

	/// <summary>
	/// Stores the difficulty for StartMission1 and redraws the reward: with difficulty 1 and a
	/// MediumMoneyReward of 200, Money shows 400 and gold shows MediumGoldReward unchanged.
	/// </summary>
	public void SetMission1Difficulty(int difficulty)
	{
		this.mission1Difficulty = difficulty;
		int soft;
		int hard;
		this.currentMission1.GetReward(difficulty, out soft, out hard);
		soft *= 2;
		this.DescriptionComponentsMission1.gold.text = hard.ToString();
		this.DescriptionComponentsMission1.Money.text = soft.ToString();
	}

	/// <summary>
	/// Slot 2 counterpart of SetMission1Difficulty; the stored value is used by StartMission2.
	/// </summary>
	public void SetMission2Difficulty(int difficulty)
	{
		this.mission2Difficulty = difficulty;
		int soft;
		int hard;
		this.currentMission2.GetReward(difficulty, out soft, out hard);
		soft *= 2;
		this.DescriptionComponentsMission2.gold.text = hard.ToString();
		this.DescriptionComponentsMission2.Money.text = soft.ToString();
	}

	/// <summary>
	/// Tells LoadInScenes that slot 1 is being played, saves the ship index, takes the mission
	/// number from the asset's name, and loads that mission with the stored difficulty.
	/// </summary>
	public void StartMission1()
	{
		Singleton<LoadInScenes>.Instance.dailyMissionNumber = 1;
		Singleton<Account>.Instance.SaveShipIndex();
		this.mission1Name = this.currentMission1.name;
		// The asset name must end in two digits, or int.Parse throws: "Mission07" gives "07".
		string missionNumber = this.mission1Name.Substring(this.mission1Name.Length - 2);
		if (missionNumber.StartsWith("0"))
		{
			this.mission1Name = this.mission1Name.Remove(this.mission1Name.Length - 2, 1);
		}
		// The two-character string is parsed here; int.Parse accepts the leading zero, so "07"
		// becomes 7.
		int mission = int.Parse(missionNumber);
		EventManager.SetMission(mission);
		EventManager.SetDifficulty(this.mission1Difficulty);
		Singleton<LoadInScenes>.Instance.LoadDailyMission(mission);
	}

	/// <summary>
	/// Slot 2 counterpart of StartMission1, with the same rule that the asset name ends in two
	/// digits.
	/// </summary>
	public void StartMission2()
	{
		Singleton<LoadInScenes>.Instance.dailyMissionNumber = 2;
		Singleton<Account>.Instance.SaveShipIndex();
		this.mission2Name = this.currentMission2.name;
		string missionNumber = this.mission2Name.Substring(this.mission2Name.Length - 2);
		if (missionNumber.StartsWith("0"))
		{
			this.mission2Name = this.mission2Name.Remove(this.mission2Name.Length - 2, 1);
		}
		int mission = int.Parse(missionNumber);
		EventManager.SetMission(mission);
		EventManager.SetDifficulty(this.mission2Difficulty);
		Singleton<LoadInScenes>.Instance.LoadDailyMission(mission);
	}

	/// <summary>
	/// The reroll runs only inside the reward-video callback. An argument of 1 rerolls slot 1, and
	/// any other value rerolls slot 2.
	/// </summary>
	public void WatchAdForRefresh(int i)
	{
		VideoAdHandler.Instance.ShowRewardVideo(delegate
		{
			if (i == 1)
			{
				this.RefreshMission1();
			}
			else
			{
				this.RefreshMission2();
			}
		});
	}

	/// <summary>
	/// Spends one reroll, saves the new count, clears slot 1's completion flag and overlay, and
	/// draws a new mission for the slot.
	/// </summary>
	public void RefreshMission1()
	{
		this.missionRerolls--;
		for (int i = 0; i < this.rerollCounters.Length; i++)
		{
			this.rerollCounters[i].text = this.missionRerolls.ToString();
		}
		SecurePlayerPrefs.SetInt("missionRerolls", this.missionRerolls);
		SecurePlayerPrefs.SetInt("dailyMission1Completed", 0);
		this.mission1Deactive.SetActive(false);
		// The new index is drawn from the whole array and is not compared with slot 2 or with the
		// previous pick.
		SecurePlayerPrefs.SetInt("dailyMission1Number", UnityEngine.Random.Range(0, this.missions.Length));
		this.SetMission1(SecurePlayerPrefs.GetInt("dailyMission1Number", 0));
	}

	/// <summary>
	/// Slot 2 counterpart of RefreshMission1.
	/// </summary>
	public void RefreshMission2()
	{
		this.missionRerolls--;
		for (int i = 0; i < this.rerollCounters.Length; i++)
		{
			this.rerollCounters[i].text = this.missionRerolls.ToString();
		}
		SecurePlayerPrefs.SetInt("missionRerolls", this.missionRerolls);
		SecurePlayerPrefs.SetInt("dailyMission2Completed", 0);
		this.mission2Deactive.SetActive(false);
		SecurePlayerPrefs.SetInt("dailyMission2Number", UnityEngine.Random.Range(0, this.missions.Length));
		this.SetMission2(SecurePlayerPrefs.GetInt("dailyMission2Number", 0));
	}

	/// <summary>
	/// Starts a new day: clears both completion flags, draws two missions, hides the overlays and
	/// texts, sets the next deadline, and restores 3 rerolls along with their buttons.
	/// </summary>
	public void RefreshDay()
	{
		SecurePlayerPrefs.SetInt("dailyMission1Completed", 0);
		SecurePlayerPrefs.SetInt("dailyMission1Number", UnityEngine.Random.Range(0, this.missions.Length));
		SecurePlayerPrefs.SetInt("dailyMission2Completed", 0);
		SecurePlayerPrefs.SetInt("dailyMission2Number", UnityEngine.Random.Range(0, this.missions.Length));
		// Like Awake, this draws slot 2 again only once when the two indices match.
		if (SecurePlayerPrefs.GetInt("dailyMission1Number", 0) == SecurePlayerPrefs.GetInt("dailyMission2Number", 0))
		{
			SecurePlayerPrefs.SetInt("dailyMission2Number", UnityEngine.Random.Range(0, this.missions.Length));
		}
		this.SetMission1(SecurePlayerPrefs.GetInt("dailyMission1Number", 0));
		this.SetMission2(SecurePlayerPrefs.GetInt("dailyMission2Number", 0));
		this.mission1Deactive.SetActive(false);
		this.mission2Deactive.SetActive(false);
		this.refreshText.SetActive(false);
		this.missionsCompletedText.SetActive(false);
		// The new deadline is worked out from the current time, not from the old deadline, so
		// after several missed days it still lands on the next midnight.
		string value = ProtectedTime.GetUTCTime().AddDays(1.0).Date.ToBinary().ToString();
		SecurePlayerPrefs.SetString("tomorrow", value);
		this.tomorrow = DateTime.FromBinary(Convert.ToInt64(SecurePlayerPrefs.GetString("tomorrow", string.Empty)));
		this.missionRerolls = 3;
		SecurePlayerPrefs.SetInt("missionRerolls", this.missionRerolls);
		for (int i = 0; i < this.rerollCounters.Length; i++)
		{
			this.rerollCounters[i].text = this.missionRerolls.ToString();
		}
		for (int i = 0; i < this.rerollObj.Length; i++)
		{
			this.rerollObj[i].SetActive(true);
		}
	}

	/// <summary>
	/// Serializable so the four Text references can be assigned in the Inspector; gold shows the
	/// hard reward and Money shows the doubled soft reward.
	/// </summary>
	[Serializable]
	public class Descriptions
	{
		public Text missionName;
		public Text missionDescription;
		public Text gold;
		public Text Money;

		public Descriptions()
		{
		}
	}
}
