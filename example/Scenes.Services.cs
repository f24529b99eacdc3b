// The services' part of the scenes: the leaderboard menu, the developer cheats and the house ad in the menu scene, the music of a mission's Essentials scene, and the servers the game's settings point at on this machine.
using System.Collections.Generic;
using HouseAds;
using NistDaytime;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.UI;
using WelbeVel.Utility;

public static partial class Scenes
{
    public const string LeaderboardMenu = "Leaderboard";

    // The replacements of the house ad server and the NIST daytime servers, one each for the run.
    static HouseAdServer houseAds;
    static DaytimeServer daytime;

    // The settings that point the game at this machine: the house ad link and the daytime servers.
    static void RegisterServices()
    {
        if (houseAds == null) houseAds = new HouseAdServer();
        if (daytime == null) daytime = new DaytimeServer();
        vg_interstitialingame.houseadslink = houseAds.Url;
        SecureTimeChecker.servers = new[] { "127.0.0.1" };
        SecureTimeChecker.port = daytime.Port;
    }

    static partial void BuildServiceArea(Transform canvas, RectTransform main, List<MenuInfo> menus, Database database)
    {
        // The leaderboard menu with its back button, and the main menu's button to it.
        var board = LeaderboardPanel(canvas, false);
        menus.Add(Menu(LeaderboardMenu, "Leaderboard", (RectTransform)board.transform));
        AddBackButton(board.transform);
        Ui("LeaderboardButton", main).gameObject.AddComponent<Button>().gameObject.AddComponent<OpenMenuButton>().MenuName = LeaderboardMenu;

        // The developer cheats' buttons.
        var cheat = Ui("DevTestCheat", main).gameObject.AddComponent<DevTestCheat>();
        Ui("AddHardCurrency", cheat.transform).gameObject.AddComponent<Button>().onClick.AddListener(cheat.AddHardCurrency);
        Ui("CompletedAllLevels", cheat.transform).gameObject.AddComponent<Button>().onClick.AddListener(cheat.CompletedAllLevels);

        // The house ad, on its own (the menu canvas hides a "HouseAd" of its own): its canvas, off until a banner arrives, with the banner to tap and a close button.
        var houseAd = new GameObject("vg_interstitialingame").AddComponent<vg_interstitialingame>();
        houseAd.instcanvas = Ui("InstCanvas", houseAd.transform).gameObject;
        houseAd.instcanvas.AddComponent<Canvas>();
        houseAd.instImage = Ui("Banner", houseAd.instcanvas.transform).gameObject.AddComponent<Image>();
        houseAd.instImage.gameObject.AddComponent<Button>().onClick.AddListener(houseAd.clicked);
        Ui("Close", houseAd.instcanvas.transform).gameObject.AddComponent<Button>().onClick.AddListener(houseAd.closenow);
        houseAd.instcanvas.SetActive(false);
    }

    // A leaderboard panel (built inactive): the signed-out state with the sign-in button, the signed-in state with the ranks and the button that shows the board, the ship's name, and a board for each ship type.
    public static LeaderboardHighscore LeaderboardPanel(Transform parent, bool postScoreOnStart)
    {
        var rect = Ui("Leaderboard", parent);
        rect.gameObject.SetActive(false);
        var board = rect.gameObject.AddComponent<LeaderboardHighscore>();
        board.NotLoggedInState = Ui("NotLoggedIn", rect).gameObject;
        board.LoggedInState = Ui("LoggedIn", rect).gameObject;
        board.WorldRank = Ui("WorldRank", board.LoggedInState.transform).gameObject.AddComponent<Text>();
        board.SocialRank = Ui("SocialRank", board.LoggedInState.transform).gameObject.AddComponent<Text>();
        board.TankName = Ui("TankName", rect).gameObject.AddComponent<Text>();
        board.PostScoreOnStart = postScoreOnStart;
        var types = (TankType[])System.Enum.GetValues(typeof(TankType));
        board.LeaderboardIDs = System.Array.ConvertAll(types, t => new LeaderboardHighscore.LeaderboardData { TankType = t, LeaderBoardID = "leaderboard_" + t });
        Ui("LogIn", board.NotLoggedInState.transform).gameObject.AddComponent<Button>().onClick.AddListener(board.LogIn);
        Ui("ShowLeaderboard", board.LoggedInState.transform).gameObject.AddComponent<Button>().onClick.AddListener(board.ShowLeaderboard);
        return board;
    }

    public static readonly float[] MusicLengths = { 60f, 45f };

    // In a mission's Essentials scene: the music player and its playlist, played once the mission's scenes are in.
    static void BuildMusic()
    {
        var music = new GameObject("Music");
        music.AddComponent<AudioSource>();
        var player = music.AddComponent<AudioSequencePlayer>();
        player.PlayOnAwake = true;
        player.PlayList = new AudioData[MusicLengths.Length];
        for (int i = 0; i < MusicLengths.Length; i++)
            player.PlayList[i] = new AudioData { Clip = EngineHost.CreateAudioClip("Track" + (i + 1), MusicLengths[i]) };
    }
}
