/*
 * Runs a paged flag shop. The flags of the chosen category fill Icons.Length slots per page, and
 * the default flag is added to every category. Owned flags come from a space-separated list saved
 * in SecurePlayerPrefs. Buying a locked flag costs 25 hard currency, unlocks it and selects it; an
 * owned flag is just selected. The selection is saved on disable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel;
using WelbeVel.Analytics;
using System.Linq;
using WelbeVel.Utility;

public partial class FlagShop : MonoBehaviour {

	public Image CurrentFlagImage;
	public Image[] Icons;
	public Text TextPageCount;
	public WelbeVel.UI.UIButton NextButton;
	public WelbeVel.UI.UIButton PreviousButton;
	public List<Database.Flag> CurrentFlags;
	public int MaxPages;

	private List<Database.Flag> flags;
	private Database.Flag defaultFlag;
	private List<string> unlocked = new List<string>();
	private int currentPageIndex;

	#region Event Methods

	/// <summary>
	/// Order matters: defaultFlag and flags must be set before SetNewFlags, and the unlock list
	/// must be loaded before TurnPage reads it.
	/// </summary>
	void Start()
	{
		GetDefault();
		GetCurrentFlag();
		DeSerializeLocks();
		// This only warns; later code reads Icons.Length regardless.
		if (Icons == null)
			Debug.LogWarning("Shit Dawg, your flag icon list is empty!");
		CurrentFlags = new List<Database.Flag>();
		flags = Database.Instance.Flags;
        SetNewFlags(FlagCategory.Special);

        HideNationalCategory();
    }

    /// <summary>
    /// Deactivates every active descendant named "National", hiding that category's tab.
    /// </summary>
    void HideNationalCategory()
    {
        var objs = gameObject.GetComponentsInChildren<RectTransform>();
        for (int i = 0; i < objs.Length; i++) 
        {
            if (objs[i].gameObject.name == "National")
            {
                objs[i].gameObject.SetActive(false);
            }
        }
    }
	void OnDisable()
	{
		SecurePlayerPrefs.SetString("CurrentFlag", Account.Instance.CurrentFlag);
	}

	#endregion


	void GetCurrentFlag()
	{
		string id = Account.Instance.CurrentFlag;
		CurrentFlagImage.sprite = Database.Instance.GetFlag(id).Icon;
        FindObjectOfType<Flag>().SetFlag();
    }

	void GetDefault()
	{
		// SingleOrDefault gives null when no flag has this ID and throws when more than one does.
		defaultFlag = Database.Instance.Flags.SingleOrDefault(x => x.ID == "Default");
	}

	void DeSerializeLocks()
	{
		string s = SecurePlayerPrefs.GetString("FlagUnlocks", string.Empty);
		// An empty saved value splits into one empty entry. That takes the first-run branch, which
		// seeds "Default" and saves it.
		string[] split = s.Split(' ');
		if (!string.IsNullOrEmpty(split[0]))
		{
			for (int i = 0; i < split.Length; i++)
				unlocked.Add(split[i]);
		}
		else
		{
			unlocked.Add("Default");
			Serialize();
		}
	}

	void Serialize()
	{
		string newString = string.Empty;
		foreach (string t in unlocked)
			newString += t + " ";
		// Drops the trailing space: ["Default", "Skull"] becomes "Default Skull".
		newString = newString.Remove(newString.Length - 1);
		SecurePlayerPrefs.SetString("FlagUnlocks", newString);
	}

	public void Purchase(int Index)
	{
		// Maps a slot on the page to the category list: on page 1 with 4 icons, slot 2 is entry 6.
		var id = CurrentFlags[currentPageIndex * Icons.Length + Index].ID;
        if (!unlocked.Contains(CurrentFlags[currentPageIndex * Icons.Length + Index].ID))
		{
            // The flag is unlocked and saved only when the charge succeeds.
            if (Account.Instance.PurchaseItem(25, CurrencyType.HardCurrency))
            {
                var currentFlag = CurrentFlags[currentPageIndex * Icons.Length + Index];
                unlocked.Add(currentFlag.ID);
                Serialize();
                // Redraws the current page so the Purchase and Owned markers update.
                TurnPage(0);

                Account.Instance.CurrentFlag = id;
                GetCurrentFlag();

                AnalyticsManager.CreateEvent("Flags", "Purchased " + id);
            }
		}
		else
		{
            Account.Instance.CurrentFlag = id;
            GetCurrentFlag();
        }
	}

	void TurnPage(int direction)
	{
		currentPageIndex = ValidatePageIndex(currentPageIndex + direction);
        int iconCount = Icons.Length;

        // End is how many slots to show. With 4 icons, the last page shows 2 slots for 10 flags
        // and 4 for 8 flags, since a remainder of 0 means a full page.
        int End = iconCount;

        if (currentPageIndex == MaxPages - 1)
        {
            if (CurrentFlags.Count < iconCount)
            {
                End = CurrentFlags.Count;
            }
            else
            {
                End = CurrentFlags.Count % iconCount;
                if (End == 0)
                {

                    End = iconCount;
                }
            }
        }

        // Caps the visible slots when the whole category has fewer flags than icons.
        int CurrentFlagCount = CurrentFlags.Count >= Icons.Length ? Icons.Length : CurrentFlags.Count;

        for (int i = 0; i < Icons.Length; i++)
		{
			if (i < End && i < CurrentFlagCount)
			{
				bool value = unlocked.Contains(CurrentFlags[currentPageIndex * Icons.Length + i].ID);
				string s = CurrentFlags[currentPageIndex * Icons.Length + i].Path;
				Icons[i].sprite = UtilityFunctions.GetAsset<Sprite>(s, s);
				Icons[i].transform.parent.Find("Purchase").gameObject.SetActive(!value);
				Icons[i].transform.parent.Find("Owned").gameObject.SetActive(value);
			}

            // Slots past End are hidden. Their parent holds the Purchase and Owned children.
            Icons[i].transform.parent.gameObject.SetActive(i < End);
		}

		SetUIText();
		HandleButtons(currentPageIndex);
	}

	public void Next()
	{
		TurnPage(1);
	}

	public void Previous()
	{
		TurnPage(-1);
	}

	/// <summary>
	/// Clamps to 0 … MaxPages − 1, so Next and Previous stop at the ends.
	/// </summary>
	int ValidatePageIndex(int pageIndex)
	{
		if (pageIndex < 0)
			return 0;
		else if (pageIndex > MaxPages - 1)
			return MaxPages - 1;
		else
			return pageIndex;
	}

	void SetUIText()
	{
		if (TextPageCount != null)
			TextPageCount.text = (currentPageIndex + 1).ToString() + " / " + MaxPages.ToString();
	}

    public void ShowSpecial()
    {
        SetNewFlags(FlagCategory.Special);
    }

    public void ShowNational()
    {
        SetNewFlags(FlagCategory.National);
    }

    void SetNewFlags(FlagCategory cat)
    {
        CurrentFlags.Clear();
        // Replaces the list, then appends the default flag, so every category has at least one
        // entry.
        CurrentFlags = flags.Where(x => x.FlagCat == cat).ToList(); 
        CurrentFlags.Add(defaultFlag);
        // Rounds up: 9 flags over 4 icons gives 3 pages.
        MaxPages = Mathf.CeilToInt((float)CurrentFlags.Count / (float)Icons.Length);
        currentPageIndex = 0;
        TurnPage(0);
    }
    void HandleButtons(int pageIndex)
    {
        // Each button is disabled at its end and when there is only one page.
        NextButton.Interactable = (MaxPages > 1 && pageIndex < MaxPages - 1);
        PreviousButton.Interactable = (MaxPages > 1 && pageIndex > 0);
    }
}
