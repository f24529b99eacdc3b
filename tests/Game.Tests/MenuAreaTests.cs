/*
 * Drives the game's menus through their own buttons, toggles and sliders, then checks the current
 * menu id, which parts are active, and the values in Account, QualitySettings and player prefs.
 * Each test starts from GameRun's fresh start, and Restart reuses the same data folder, so tests
 * that restart check what the game saved and loads back. The helpers find parts by name under a
 * menu's rect, inactive ones included, and tap a button by invoking its onClick directly, so no
 * pointer events are needed. Shown turns a list of parts into a string of 1s and 0s, one per part.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.InfoScreens.Impl;
using WelbeVel.UI;
using Xunit;

// Jobs 2-6 through the menus the example builds: main-menu buttons, missions, settings, quality, focus, quit and the rate screen.
public class MenuAreaTests : GameRun
{
    /// <summary>
    /// A getter, so it is read on each use; after Restart it returns whatever instance the new
    /// start set up.
    /// </summary>
    static MenuManager Menus { get { return MenuManager.Instance; } }
    /// <summary>
    /// Throws when no menu is current, which is why the CloseAllMenus(true) test reads currentMenu
    /// itself.
    /// </summary>
    static string Current { get { return Menus.currentMenu.Id; } }

    /// <summary>
    /// Passing true includes inactive children, so hidden pages and popups can be found; First
    /// throws when no part has the name, which fails the test, and on a duplicate name the first in
    /// hierarchy order wins.
    /// </summary>
    static GameObject Part(string menu, string name)
    {
        return Menus.GetMenuInfo(menu).MenuRect.GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject;
    }

    static GameObject Bar(string name) { return GameObject.Find("TopBar").transform.Find(name).gameObject; }
    /// <summary>
    /// Invoking onClick skips the Button's interactable check, so a tap always runs the listeners;
    /// the tests check Interactable separately.
    /// </summary>
    static void Tap(GameObject button) { button.GetComponent<Button>().onClick.Invoke(); }
    static void Tap(string menu, string name) { Tap(Part(menu, name)); }
    /// <summary>
    /// For example, with only Episode1 of the five pages active this returns "10000".
    /// </summary>
    static string Shown(string menu, params string[] names) { return string.Concat(names.Select(n => Part(menu, n).activeSelf ? "1" : "0")); }

    /// <summary>
    /// Relies on each main-menu button being named the menu id plus "BTN"; the Step lets the menu
    /// change happen before Current is read.
    /// </summary>
    void Open(string menu)
    {
        Tap(Scenes.MainMenu, menu + "BTN");
        EngineHost.Step();
    }

    [Fact]
    public void MainMenuButtonsOpenTheirMenusAndBackReturns()
    {
        Start();
        foreach (var menu in new[] { Scenes.SettingsMenu, Scenes.QualityMenu, Scenes.MissionsMenu })
        {
            var reported = new List<MenuState>();
            // Subscribed per menu, so reported holds only this menu's states, in the order its
            // changes finished.
            Menus.GetMenuInfo(menu).OnEffectFinish += m => reported.Add(m.MenuState);
            Open(menu);
            Assert.Equal(menu, Current);
            Tap(menu, "Back");
            Assert.Equal(Scenes.MainMenu, Current);
            Assert.False(Menus.GetMenuInfo(menu).MenuRect.gameObject.activeSelf);
            // A finished change reports the menu's new state.
            Assert.Equal(new[] { MenuState.Open, MenuState.Close }, reported);
        }
    }

    [Fact]
    public void CloseAllMenusKeepsTheMainMenuUnlessAskedToCloseIt()
    {
        Start();
        Open(Scenes.SettingsMenu);
        // Without an argument the main menu stays open; with true even it closes and currentMenu
        // becomes null.
        Menus.CloseAllMenus();
        Assert.True(Menus.GetMenuInfo(Scenes.MainMenu).MenuRect.gameObject.activeSelf);
        Assert.False(Menus.GetMenuInfo(Scenes.SettingsMenu).MenuRect.gameObject.activeSelf);
        Menus.CloseAllMenus(true);
        Assert.False(Menus.GetMenuInfo(Scenes.MainMenu).MenuRect.gameObject.activeSelf);
        Assert.Null(Menus.currentMenu);
    }

    [Fact]
    public void MissionsMenuSwitchesEpisodesChoosesDifficultyAndLevels()
    {
        Start();
        Open(Scenes.MissionsMenu);
        string[] pages = { "Episode1", "Episode2", "Episode3", "Episode4", "Episode5" };
        Assert.Equal("10000", Shown(Scenes.MissionsMenu, pages));
        Assert.Equal("1/5", Part(Scenes.MissionsMenu, "PageText").GetComponent<Text>().text);
        Assert.False(Part(Scenes.MissionsMenu, "PreviousEpisode").GetComponent<UIButton>().Interactable);
        var levels = Menus.GetMenuInfo(Scenes.MissionsMenu).MenuRect.GetComponentsInChildren<ButtonStateGroup>(true);
        // Only the first level starts selectable; the next two are inactive, i.e. locked.
        Assert.Equal(new[] { State.Selected, State.InActive, State.InActive }, levels.Take(3).Select(l => l.ButtonState));
        Assert.Equal("2", levels[1].InActiveButton.Text.text);

        // Five taps from page 1 end on page 5 and stay there, and CurrentCampaign equals the
        // one-based page number.
        for (int i = 0; i < 5; i++) Tap(Scenes.MissionsMenu, "NextEpisode");
        Assert.Equal("00001", Shown(Scenes.MissionsMenu, pages));
        Assert.Equal("5/5", Part(Scenes.MissionsMenu, "PageText").GetComponent<Text>().text);
        Assert.False(Part(Scenes.MissionsMenu, "NextEpisode").GetComponent<UIButton>().Interactable);
        Assert.Equal(5, LoadInScenes.Instance.CurrentCampaign);
        Tap(Scenes.MissionsMenu, "PreviousEpisode");
        Assert.Equal("00010", Shown(Scenes.MissionsMenu, pages));

        // A locked level's button raises nothing; the open one sets the mission.
        LoadInScenes.Instance.CurrentMission = 0;
        // CurrentMission was just set to 0 so any change would show; the open level's button then
        // sets 1, so missions count from one.
        levels[2].InActiveButton.onClick.Invoke();
        Assert.Equal(0, LoadInScenes.Instance.CurrentMission);
        levels[0].SelectedButton.onClick.Invoke();
        Assert.Equal(1, LoadInScenes.Instance.CurrentMission);

        var difficulty = Part(Scenes.MissionsMenu, "Difficulty").GetComponent<UIToggleGroup>();
        // The middle difficulty stays locked while the third is chosen: choosing sets
        // SelectedIndex, clears Selected on the others and writes 2 through to LoadInScenes.
        Assert.False(difficulty.UIButtons[1].Interactable);
        Assert.True(Part(Scenes.MissionsMenu, "Locked").activeSelf);
        difficulty.UIButtons[2].onClick.Invoke();
        Assert.Equal(2, difficulty.SelectedIndex);
        Assert.Equal(new[] { false, false, true }, difficulty.UIButtons.Select(b => b.Selected));
        Assert.Equal(2, LoadInScenes.Instance.Difficulty);
    }

    [Fact]
    public void LosingFocusOpensThePausedMenuExceptOnTheMainMenu()
    {
        Start();
        // On the main menu a focus loss changes nothing.
        EngineHost.SetFocus(false);
        Assert.Equal(Scenes.MainMenu, Current);

        Open(Scenes.SettingsMenu);
        // From a submenu it hides that menu, opens the paused menu and sets timeScale to 0; Back
        // returns to the covered menu and restores 1.
        EngineHost.SetFocus(false);
        Assert.Equal(Scenes.PausedMenu, Current);
        Assert.False(Menus.GetMenuInfo(Scenes.SettingsMenu).MenuRect.gameObject.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        EngineHost.SetFocus(true);
        Tap(Scenes.PausedMenu, "Back");
        Assert.Equal(Scenes.SettingsMenu, Current);
        Assert.True(Menus.GetMenuInfo(Scenes.SettingsMenu).MenuRect.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void TutorialShowsItsPagesTheFirstTimeOnlyAndTheButtonReopensThem()
    {
        string[] pages = { "TutorialPage1", "TutorialPage2", "TutorialPage3" };
        Start();
        var tutorialButton = Bar("TutorialBTN").GetComponent<UIButton>();
        // The tutorial button is interactable only while the settings menu is open.
        Assert.False(tutorialButton.Interactable);
        Open(Scenes.SettingsMenu);
        Assert.Equal("100", Shown(Scenes.SettingsMenu, pages));
        Assert.Equal("1/3", Part(Scenes.SettingsMenu, "PageText").GetComponent<Text>().text);
        Assert.True(tutorialButton.Interactable);

        // Previous on the first page stays there; the bar button moves on like Next (page 2 to 3),
        // Next past the last page hides all, and the button with none shown reopens page 1.
        Tap(Scenes.SettingsMenu, "TutorialPrevious");
        Assert.Equal("100", Shown(Scenes.SettingsMenu, pages));
        Tap(Scenes.SettingsMenu, "TutorialNext");
        Assert.Equal("010", Shown(Scenes.SettingsMenu, pages));
        Tap(tutorialButton.gameObject);
        Assert.Equal("001", Shown(Scenes.SettingsMenu, pages));
        Tap(Scenes.SettingsMenu, "TutorialNext");
        Assert.Equal("000", Shown(Scenes.SettingsMenu, pages));
        Tap(tutorialButton.gameObject);
        Assert.Equal("100", Shown(Scenes.SettingsMenu, pages));
        Tap(Scenes.SettingsMenu, "TutorialClose");
        Assert.Equal("000", Shown(Scenes.SettingsMenu, pages));

        Tap(Scenes.SettingsMenu, "Back");
        Assert.False(tutorialButton.Interactable);

        // After a restart the pages stay hidden since the first showing is over, but the bar
        // button still opens page 1.
        Restart();
        Open(Scenes.SettingsMenu);
        Assert.Equal("000", Shown(Scenes.SettingsMenu, pages));
        Tap(Bar("TutorialBTN"));
        Assert.Equal("100", Shown(Scenes.SettingsMenu, pages));
    }

    [Fact]
    public void HelpOverlaysShowAndHideTheirScreensPageByPage()
    {
        Start();
        Tap(Bar("HelpBTN"));
        Tap(Bar("HelpBTN"));
        Open(Scenes.SettingsMenu);
        EngineHost.Run(3);
        Tap(Bar("HelpBTN"));
        Assert.True(Part(Scenes.SettingsMenu, "HelpScreen").activeSelf);
        Tap(Bar("HelpBTN"));
        Assert.False(Part(Scenes.SettingsMenu, "HelpScreen").activeSelf);

        Tap(Scenes.SettingsMenu, "Back");
        Open(Scenes.QualityMenu);
        EngineHost.Run(40);
        string[] screens = { "QualityHelpScreen", "HelpPage1", "HelpPage2", "HelpPage3" };
        Tap(Bar("HelpBTN"));
        // The quality help screen shows together with its first page.
        Assert.Equal("1100", Shown(Scenes.QualityMenu, screens));
        Tap(Scenes.QualityMenu, "HelpNext");
        Assert.Equal("1010", Shown(Scenes.QualityMenu, screens));
        // From page 2 two taps only reach page 3, so Next stops at the last page instead of
        // closing as the tutorial does.
        Tap(Scenes.QualityMenu, "HelpNext");
        Tap(Scenes.QualityMenu, "HelpNext");
        Assert.Equal("1001", Shown(Scenes.QualityMenu, screens));
        Tap(Scenes.QualityMenu, "HelpPrevious");
        Assert.Equal("1010", Shown(Scenes.QualityMenu, screens));
        // The bar button closes the screen and its pages at once, and the info screen manager no
        // longer reports showing.
        Tap(Bar("HelpBTN"));
        Assert.Equal("0000", Shown(Scenes.QualityMenu, screens));
        Assert.False(InfoScreenManager.Instance.IsShowing);
    }

    [Fact]
    public void ControlsAndAutoAimAreSetByTheirButtonsAndKept()
    {
        Start();
        Open(Scenes.SettingsMenu);
        // Auto-aim starts on.
        Assert.True(Part(Scenes.SettingsMenu, "AutoAimBTN").GetComponent<UIButton>().Selected);
        Tap(Scenes.SettingsMenu, "PaddelsBTN");
        Tap(Scenes.SettingsMenu, "TiltBTN");
        Tap(Scenes.SettingsMenu, "AutoAimBTN");
        Assert.Equal((ThrottleType.Paddels, ControlType.Tilt, false), (Account.Instance.MovementControls, Account.Instance.RotateControls, Account.Instance.AutoAim));
        // Each choice is stored as an int; Paddels, Tilt and off all store 0.
        Assert.Equal((0, 0, 0), (PlayerPrefs.GetInt("MovementControls"), PlayerPrefs.GetInt("RotateControls"), PlayerPrefs.GetInt("AutoAim")));

        Restart();
        Assert.Equal((ThrottleType.Paddels, ControlType.Tilt, false), (Account.Instance.MovementControls, Account.Instance.RotateControls, Account.Instance.AutoAim));
        Open(Scenes.SettingsMenu);
        // In the order Paddels, Joystick, Tilt, Touch, "1010" means the reloaded choices come back
        // selected.
        Assert.Equal("1010", string.Concat(new[] { "PaddelsBTN", "JoystickBTN", "TiltBTN", "TouchBTN" }.Select(n => Part(Scenes.SettingsMenu, n).GetComponent<UIButton>().Selected ? "1" : "0")));
        Tap(Scenes.SettingsMenu, "AutoAimBTN");
        Assert.True(Account.Instance.AutoAim);
    }

    [Fact]
    public void QualitySlidersApplyAndTheSavedLevelsComeBackAfterARestart()
    {
        Start();
        Open(Scenes.QualityMenu);
        // Slider value 2 gives antialiasing 4 and texture slider value 1 gives a texture limit of
        // 2, so slider positions are not the applied values.
        Part(Scenes.QualityMenu, "AntiAliasing").GetComponent<Slider>().value = 2;
        Part(Scenes.QualityMenu, "TextureQuality").GetComponent<Slider>().value = 1;
        Assert.Equal((4, 2), (QualitySettings.antiAliasing, QualitySettings.masterTextureLimit));
        Tap(Scenes.QualityMenu, "Back");

        Restart();
        // Checked one frame after the restart, when the saved levels have been applied.
        EngineHost.Step();
        Assert.Equal((4, 2), (QualitySettings.antiAliasing, QualitySettings.masterTextureLimit));
        Open(Scenes.QualityMenu);
        Assert.Equal((2f, 1f), (Part(Scenes.QualityMenu, "AntiAliasing").GetComponent<Slider>().value, Part(Scenes.QualityMenu, "TextureQuality").GetComponent<Slider>().value));
    }

    [Fact]
    public void APauseAndAQuitSaveTheShipFlagAndSpecials()
    {
        Start();
        Account.Instance.CurrentShipIndex = 2;
        // A pause writes the ship index to secure prefs at once.
        EngineHost.SetPause(true);
        Assert.Equal(2, SecurePlayerPrefs.GetInt("CurrentShipIndex", 0));

        Account.Instance.CurrentFlag = "Pirate";
        Account.Instance.SpecialPowerAmounts[SpecialType.Torpedo] += 2;
        // Flag and torpedo count change after the pause, so the restart shows a quit saves them
        // too; the count starts at 0 in a fresh data folder.
        Restart();
        Assert.Equal((2, "Pirate", 2), (Account.Instance.CurrentShipIndex, Account.Instance.CurrentFlag, Account.Instance.SpecialPowerAmounts[SpecialType.Torpedo]));
    }

    [Fact]
    public void TheRateScreenRatesOrPostponesAndHidesAfterThreeWins()
    {
        Start();
        // On a first start the popup shows and the rate button is hidden.
        Assert.True(Part(Scenes.MainMenu, "RatePopup").activeSelf);
        Assert.False(Part(Scenes.MainMenu, "RateBTN").activeSelf);
        Tap(Scenes.MainMenu, "NotNow");
        Assert.False(Part(Scenes.MainMenu, "RatePopup").activeSelf);
        // Not now stops the automatic ask and turns the rate button on, yet the next start still
        // shows the popup.
        Assert.Equal((0, 1), (PlayerPrefs.GetInt("AskToRate"), PlayerPrefs.GetInt("ShowRateButton")));

        Restart();
        Assert.True(Part(Scenes.MainMenu, "RatePopup").activeSelf);
        Tap(Scenes.MainMenu, "Rate");
        Assert.False(Part(Scenes.MainMenu, "RatePopup").activeSelf);
        // Rating opens the store page, recorded by the engine host, and marks the player as having
        // rated.
        Assert.Equal("market://details?id=com.game.naval", EngineHost.OpenedUrls.Last());
        Assert.Equal(1, PlayerPrefs.GetInt("NoRate"));

        // A player who never rated, after three wins.
        PlayerPrefs.SetInt("NoRate", 0);
        // With the rated mark cleared and the ask counter at 3, the popup stays hidden on the next
        // start.
        PlayerPrefs.SetInt("AskToRate", 3);
        Restart();
        Assert.False(Part(Scenes.MainMenu, "RatePopup").activeSelf);
    }
}
