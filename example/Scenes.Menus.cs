// The menu scene's own menus: the main menu's buttons to them, the missions menu's episode pages, difficulty group and level buttons, settings (controls, tutorial, help), quality, the out-of-focus menu and the rate screen.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.InfoScreens.Impl;
using WelbeVel.Quality;
using WelbeVel.Quality.UI;
using WelbeVel.UI;

public static partial class Scenes
{
    public const string SettingsMenu = "Settings", QualityMenu = "Quality", PausedMenu = "Paused";

    static partial void BuildMenuArea(Transform canvas, RectTransform main, List<MenuInfo> menus)
    {
        canvas.GetComponent<MenuManager>().OutOfFocusMenu = PausedMenu;
        AddOpenMenuButton(main, "MissionsBTN", MissionsMenu);
        AddOpenMenuButton(main, "SettingsBTN", SettingsMenu);
        AddOpenMenuButton(main, "QualityBTN", QualityMenu);
        BuildMissionsMenu(menus.Find(m => m.Id == MissionsMenu).MenuRect);
        menus.Add(Menu(SettingsMenu, "Settings", BuildSettingsMenu(canvas)));
        menus.Add(Menu(QualityMenu, "Quality", BuildQualityMenu(canvas)));
        var paused = Ui("PausedMenu", canvas);
        AddBackButton(paused);
        menus.Add(new MenuInfo { Id = PausedMenu, Name = "Paused", MenuRect = paused, TimeScale = 0f });

        // Shown over every menu: the tutorial button and the help button with the manager the help overlays register with.
        var bar = Ui("TopBar", canvas);
        Ui("TutorialBTN", bar).gameObject.AddComponent<UIButton>().gameObject.AddComponent<ShowTutorialButton>().ActiveState = ButtonState.DisableInteractable;
        var help = Ui("InfoScreenManager", bar).gameObject.AddComponent<InfoScreenManager>();
        Ui("HelpBTN", bar).gameObject.AddComponent<Button>().onClick.AddListener(help.Toggle);

        new GameObject("QualityManager").AddComponent<QualityManager>();
        BuildRateScreen(main);
    }

    // A main-menu button that opens the menu id names; a back button on a menu returns to the one beneath.
    static OpenMenuButton AddOpenMenuButton(RectTransform main, string name, string id)
    {
        var button = Ui(name, main).gameObject.AddComponent<OpenMenuButton>();
        button.MenuName = id;
        return button;
    }

    static Button AddBackButton(Transform menu)
    {
        var back = Ui("Back", menu).gameObject.AddComponent<Button>();
        back.onClick.AddListener(() => MenuManager.Instance.CloseCurrentMenu());
        return back;
    }

    // The Normal, Hard and Veteran buttons of a difficulty toggle group.
    static UIToggleGroup DifficultyGroup(Transform parent)
    {
        var difficulty = Ui("Difficulty", parent).gameObject.AddComponent<UIToggleGroup>();
        difficulty.ButtonActiveState = ButtonState.Selected;
        difficulty.UIButtons = new[] { UiButton("Normal", difficulty.transform, ""), UiButton("Hard", difficulty.transform, ""), UiButton("Veteran", difficulty.transform, "") };
        return difficulty;
    }

    // A page text that shows "{Current}/{Total}".
    static PageExpressionInfo[] PageText(Transform parent)
    {
        return new[] { new PageExpressionInfo { PageExpression = "{Current}/{Total}", PageText = Ui("PageText", parent).gameObject.AddComponent<Text>() } };
    }

    // The missions menu: five episode pages in a switch menu on the panel with arrows, a level button per database mission on
    // the first page, and the difficulty toggle group (choosing and starting a mission is job 19's).
    static void BuildMissionsMenu(RectTransform rect)
    {
        var pages = new RectTransform[5];
        for (int i = 0; i < pages.Length; i++) pages[i] = Ui("Episode" + (i + 1), rect);
        var switchMenu = rect.gameObject.AddComponent<UISwitchMenu>();
        switchMenu.Menus = pages;
        switchMenu.NextButton = UiButton("NextEpisode", rect, "");
        switchMenu.PreviousButton = UiButton("PreviousEpisode", rect, "");
        switchMenu.NextType = switchMenu.PreviousType = ButtonState.DisableInteractable;
        switchMenu.PageExpressions = PageText(rect);

        var levels = new List<ButtonStateGroup>();
        for (int i = 0; i < 3; i++) levels.Add(LevelButton("Level" + (i + 1), pages[0]));

        var difficulty = DifficultyGroup(rect);
        var missions = rect.gameObject.AddComponent<CanPlayMission>();
        missions.buttons = levels;
        missions.DifficultyToggleGroup = difficulty;
        missions.HardButton = difficulty.UIButtons[1];
        missions.VeteranButton = difficulty.UIButtons[2];
        missions.HardLocked = Ui("Locked", missions.HardButton.transform).gameObject;
        missions.VeteranLocked = Ui("Locked", missions.VeteranButton.transform).gameObject;
        AddBackButton(rect);
    }

    // Settings: the controls (their buttons come before ControlsUI, so the auto-aim toggle flips before ControlsUI reads it),
    // three tutorial pages on the panel and a help overlay.
    static RectTransform BuildSettingsMenu(Transform canvas)
    {
        var rect = Ui("SettingsMenu", canvas);
        var controls = Ui("Controls", rect);
        var paddels = Ui("PaddelsBTN", controls).gameObject.AddComponent<UIButton>();
        var joystick = Ui("JoystickBTN", controls).gameObject.AddComponent<UIButton>();
        var tilt = Ui("TiltBTN", controls).gameObject.AddComponent<UIButton>();
        var touch = Ui("TouchBTN", controls).gameObject.AddComponent<UIButton>();
        var autoAim = Ui("AutoAimBTN", controls).gameObject.AddComponent<UIButton>();
        autoAim.Toggle = true;
        var ui = Ui("ControlsUI", controls).gameObject.AddComponent<ControlsUI>();
        ui.PaddelsButton = paddels; ui.JoystickButton = joystick; ui.TiltButton = tilt; ui.TouchButton = touch; ui.ToggleButton = autoAim;

        var tutorial = rect.gameObject.AddComponent<TutorialUI>();
        var pages = Ui("Tutorial", rect);
        tutorial.Menus = new[] { Ui("TutorialPage1", pages), Ui("TutorialPage2", pages), Ui("TutorialPage3", pages) };
        tutorial.NextButton = Ui("TutorialNext", pages).gameObject.AddComponent<UIButton>();
        tutorial.PreviousButton = Ui("TutorialPrevious", pages).gameObject.AddComponent<UIButton>();
        tutorial.CancelButtons = new[] { Ui("TutorialClose", pages).gameObject.AddComponent<UIButton>() };
        tutorial.PageExpressions = PageText(pages);

        var overlay = Ui("HelpOverlay", rect).gameObject.AddComponent<InfoOverlay>();
        overlay.Screen = Ui("HelpScreen", overlay.transform).gameObject;
        overlay.Screen.AddComponent<InfoScreen>();
        overlay.Screen.SetActive(false);
        AddBackButton(rect);
        return rect;
    }

    // Quality: anti-aliasing (levels 0-2) and texture quality (0-3) sliders, and a help overlay of three pages.
    static RectTransform BuildQualityMenu(Transform canvas)
    {
        var rect = Ui("QualityMenu", canvas);
        var quality = rect.gameObject.AddComponent<QualitySettingsUI>();
        quality.AntiAliasingSilder = Ui("AntiAliasing", rect).gameObject.AddComponent<Slider>();
        quality.AntiAliasingSilder.maxValue = 2;
        quality.TextureQuality = Ui("TextureQuality", rect).gameObject.AddComponent<Slider>();
        quality.TextureQuality.maxValue = 3;
        quality.AntiAliasingSilder.wholeNumbers = quality.TextureQuality.wholeNumbers = true;
        quality.ButtonSound = EngineHost.CreateAudioClip("Click", 0.1f);

        var overlay = Ui("QualityHelp", rect).gameObject.AddComponent<InfoOverlayMultipleScreens>();
        overlay.OverlayScreen = Ui("QualityHelpScreen", overlay.transform).gameObject;
        overlay.OverlayScreen.AddComponent<InfoScreen>();
        overlay.Screens = new InfoScreen[3];
        for (int i = 0; i < 3; i++)
        {
            overlay.Screens[i] = Ui("HelpPage" + (i + 1), overlay.OverlayScreen.transform).gameObject.AddComponent<InfoScreen>();
            overlay.Screens[i].gameObject.SetActive(false);
        }
        Ui("HelpNext", overlay.OverlayScreen.transform).gameObject.AddComponent<Button>().onClick.AddListener(overlay.Next);
        Ui("HelpPrevious", overlay.OverlayScreen.transform).gameObject.AddComponent<Button>().onClick.AddListener(overlay.Prev);
        overlay.OverlayScreen.SetActive(false);
        AddBackButton(rect);
        return rect;
    }

    // The rate popup on the main menu, with its Rate and Not now buttons, and the main menu's rate button.
    static void BuildRateScreen(RectTransform main)
    {
        var rate = Ui("RateScreen", main).gameObject.AddComponent<RateScreen>();
        rate.RateButton = Ui("RateBTN", main).gameObject;
        rate.Screen = Ui("RatePopup", rate.transform).gameObject;
        Ui("Rate", rate.Screen.transform).gameObject.AddComponent<Button>().onClick.AddListener(rate.Rate);
        Ui("NotNow", rate.Screen.transform).gameObject.AddComponent<Button>().onClick.AddListener(rate.NotNow);
    }
}
