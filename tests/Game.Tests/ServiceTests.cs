using System;
using System.IO;
using System.Reflection;
using EvneTix.ChannelSDK.Common;
using HouseAds;
using NistDaytime;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WelbeVel;
using WelbeVel.IAP;
using WelbeVel.LoadingScreen;
using WelbeVel.TimeTools;
using WelbeVel.UI;
using WelbeVel.Utility;
using Xunit;

public class ServiceTests : GameRun
{
    // What the game writes to the console while the test runs.
    sealed class Log : IDisposable
    {
        readonly TextWriter console = Console.Out;
        readonly StringWriter text = new StringWriter();
        public Log() { Console.SetOut(text); }
        public string Text { get { return text.ToString(); } }
        public void Dispose() { Console.SetOut(console); }
    }

    static GameObject Find(string name) { return GameObject.Find(name); }
    static void Tap(string name) { Find(name).GetComponent<Button>().onClick.Invoke(); }

    static void LoadMission()
    {
        EventManager.SetCampain(0);
        EventManager.SetMission(1);
        LoadInScenes.Instance.StartScenes();
    }

    // Job 34: banners in the menu and while loading; a mission load past the ad cooldown shows its interstitial, and the next one within it does not.
    [Fact]
    public void AMissionLoadShowsTheLoadingScreenAndItsInterstitialAndTheMenuItsBanner()
    {
        using (var log = new Log())
        {
            Start();
            Assert.Contains("HandleAdLoaded event received", log.Text);
            Assert.Contains("GoogleMobileAds: banner shown", log.Text);
        }
        var overlay = LoadingScreen.Instance.OverLay;
        EngineHost.Run(185, 1f);
        using (var log = new Log())
        {
            LoadMission();
            Assert.True(overlay.activeSelf);
            Assert.True(EngineHost.RunUntil(() => SceneManager.GetSceneByName("Mission1").isLoaded && !overlay.activeSelf, 600));
            Assert.Contains("GoogleMobileAds: banner shown", log.Text);
            int ad = log.Text.IndexOf("[interstitial] number 3!");
            Assert.True(ad > 0);
            Assert.True(log.Text.IndexOf("HandleInterstitialOpened event received") > ad);
            Assert.True(log.Text.IndexOf("HandleInterstitialClosed event received") > ad);
            Assert.Contains("SafetyClose", log.Text);
        }

        using (var log = new Log())
        {
            EventManager.LoadMenu();
            Assert.True(EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == "GUI" && !overlay.activeSelf, 600));
            Assert.DoesNotContain("[interstitial] number 3!", log.Text);
            Assert.DoesNotContain("HandleInterstitialOpened", log.Text);
            Assert.True(ChiefMediationHandler.Instance.LoadedBanner());
        }
    }

    // A fake load with the forced ad waits on the loading screen's ad: its close runs the callback (StartFakeLoading unloads its scene), once.
    [Fact]
    public void AForcedAdsCloseRunsTheFakeLoadsCallbackOnce()
    {
        Start();
        SceneManager.LoadScene("VictoryAnimation", LoadSceneMode.Additive);
        EngineHost.Step();
        using (var log = new Log())
        {
            var fake = new GameObject("StartFakeLoading");
            fake.SetActive(false);
            fake.AddComponent<StartFakeLoading>().levelName = "VictoryAnimation";
            fake.SetActive(true);
            Assert.True(EngineHost.RunUntil(() => !SceneManager.GetSceneByName("VictoryAnimation").isLoaded, 60));
            Assert.Contains("[interstitial] number 2!", log.Text);
            Assert.Contains("StartFakeLoading - UnLoadLevel", log.Text);
            Assert.True(EngineHost.RunUntil(() => !LoadingScreen.Instance.OverLay.activeSelf, 60));
        }

        // Its callback ran once: the next ad, a mission load's past the cooldown, leaves that mission's VictoryAnimation loaded.
        EngineHost.Run(185, 1f);
        using (var log = new Log())
        {
            LoadMission();
            Assert.True(EngineHost.RunUntil(() => SceneManager.GetSceneByName("Mission1").isLoaded && !LoadingScreen.Instance.OverLay.activeSelf, 600));
            Assert.Contains("HandleInterstitialClosed event received", log.Text);
            Assert.DoesNotContain("StartFakeLoading - UnLoadLevel", log.Text);
            Assert.True(SceneManager.GetSceneByName("VictoryAnimation").isLoaded);
        }
    }

    // A fake load within the ad cooldown shows no ad and ends as closed; a scene load after it shows one interstitial at 0.9
    // and keeps the overlay up until the scene is in.
    [Fact]
    public void AFakeLoadInTheCooldownEndsClosedAndALoadShowsOneInterstitial()
    {
        Start();
        int closed = 0;
        LoadingScreen.Instance.OnAdClosedEvent += () => closed++;
        var overlay = LoadingScreen.Instance.OverLay;
        LoadMission();
        Assert.True(EngineHost.RunUntil(() => SceneManager.GetSceneByName("Mission1").isLoaded && !overlay.activeSelf, 600));
        Assert.Equal(1, closed);
        using (var log = new Log())
        {
            LoadingScreen.Instance.Load("GUI");
            Assert.True(EngineHost.RunUntil(() => !overlay.activeSelf, 600));
            Assert.Equal("GUI", SceneManager.GetActiveScene().name);
            Assert.Equal(2, log.Text.Split("HandleInterstitialOpened").Length);
        }
        Assert.Equal(1, closed);
    }

    // No ads (bought): the loading screen hides when the scenes are in, with no fake load or ad.
    [Fact]
    public void WithoutAdsTheLoadingScreenHidesAtOnce()
    {
        Start();
        Account.Instance.CanShowAd = false;
        EngineHost.Run(185, 1f);
        using (var log = new Log())
        {
            LoadMission();
            Assert.True(EngineHost.RunUntil(() => SceneManager.GetSceneByName("Mission1").isLoaded, 600));
            EngineHost.Step();
            Assert.False(LoadingScreen.Instance.OverLay.activeSelf);
            Assert.DoesNotContain("Show black overlay!", log.Text);
            Assert.DoesNotContain("HandleInterstitialOpened", log.Text);
        }
    }

    // Job 35: the channel's timed ads fire at 120, 180 and 300 s of play, each shown and closed, and reload.
    [Fact]
    public void TheChannelsTimedAdsFireAndClose()
    {
        Start();
        using (var log = new Log())
        {
            EngineHost.RunUntil(() => Time.time >= 301f, 400, 1f);
            string[] lines = log.Text.Replace("\r", "").Split('\n');
            var shown = new System.Collections.Generic.List<string>();
            for (int i = 0; i < lines.Length; i++)
                if (lines[i].StartsWith("播放"))
                {
                    shown.Add(lines[i]);
                    Assert.Contains("关闭广告节点", lines[i - 1]);
                }
            Assert.Equal(new[] { "播放信息流广告", "播放插屏视频", "播放信息流广告", "播放激励视频" }, shown);
            Assert.Equal(4, Array.FindAll(lines, l => l.Contains("显示节点广告")).Length);
            Assert.Contains("给奖励:reward", log.Text);
        }
    }

    // A payment for the gold chest answers unpaid and credits nothing; a used-up revive video is loaded again when asked for;
    // a reward video watched through the channel plays the reward client to its end and runs the success callback.
    [Fact]
    public void APaymentAnswersUnpaidAndAUsedVideoReloadsAndAWatchedOnePays()
    {
        Start();
        int gold = Account.Instance.HardCurrency, cash = Account.Instance.SoftCurrency;
        using (var log = new Log())
        {
            EvneTixManager.instance.Pay(Scenes.GoldChestProduct);
            Assert.Contains("Java com.ykg.channelSDK.Android.ChannelControl.InitiatePurchase", log.Text);
        }
        Assert.Equal((gold, cash, true), (Account.Instance.HardCurrency, Account.Instance.SoftCurrency, Account.Instance.CanShowAd));
        Assert.Equal(0, SecurePlayerPrefs.GetInt("PurchasedIAPCurrency", 0));

        EvneTixManager.instance.ShowrewardVideo();
        Assert.True(EvneTixManager.instance.IsLoadReviveRewardVideo());

        int paid = 0, failed = 0;
        EvneTixManager.instance.WatchRewardVideo(() => paid++, () => failed++, 3);
        Assert.Equal((1, 0), (paid, failed));
    }

    // The channel paid (only a test answers so, as the SDK calls its listener back): the product bought is given; the
    // gold chest adds its gold and no-ads stays bought after a restart.
    [Fact]
    public void APaidProductIsGivenAndNoAdsIsKept()
    {
        Start();
        var channel = (ChannelClient)typeof(EvneTixManager).GetField("channelClient", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(EvneTixManager.instance);
        channel.onPurchaseSuccess(Scenes.GoldChestProduct);
        Assert.Equal(550, Account.Instance.HardCurrency);
        Assert.Equal("550 Gold", MenuManager.Instance.currentMenu.MenuRect.GetComponent<MessageMenu>().TitelText.text);
        channel.onPurchaseSuccess(Scenes.NoAdsProductId);

        Restart();
        Assert.Equal((550, false), (Account.Instance.HardCurrency, Account.Instance.CanShowAd));
        Assert.True(IAPManager.Instance.GetProduct(Scenes.NoAdsProductId).IsPurchased);
    }

    // The settings menu's GUI buttons (drawn by ControlsUI.OnGUI) and the back key reach the channel SDK; closed, the menu draws none.
    [Fact]
    public void TheSettingsGuiButtonsAndTheBackKeyReachTheChannel()
    {
        Start();
        using (var log = new Log())
        {
            EngineHost.TapGUI(new Vector2(120, 590));
            EngineHost.Step();
            Tap("SettingsBTN");
            EngineHost.Step();
            Assert.Equal(Scenes.SettingsMenu, MenuManager.Instance.currentMenu.Id);
            foreach (var at in new[] { new Vector2(120, 590), new Vector2(120, 290), new Vector2(120, 440), new Vector2(400, 100) })
            {
                EngineHost.TapGUI(at);
                EngineHost.Step();
            }
            EngineHost.SetKey(KeyCode.Escape, true);
            EngineHost.Step();
            EngineHost.SetKey(KeyCode.Escape, false);
            string calls = string.Join(" ", Array.FindAll(log.Text.Split('\n'), l => l.StartsWith("Java ")));
            Assert.Equal("Java com.ykg.channelSDK.Android.ChannelControl.JumpGameCenter Java com.ykg.channelSDK.Android.ChannelControl.showPrivacy "
                + "Java com.ykg.channelSDK.Android.ChannelControl.showFeedback Java com.ykg.channelSDK.Android.ChannelControl.OnExit", calls.Replace("\r", ""));
        }
    }

    // Job 36: the leaderboard panel signs in (not signed in) and stays signed out; an endless run's panel posts 12 kills and keeps them in the save.
    [Fact]
    public void TheLeaderboardSignsInNotSignedInAndPostsTheEndlessKills()
    {
        Start();
        Tap("LeaderboardButton");
        var board = MenuManager.Instance.GetMenuInfo(Scenes.LeaderboardMenu).MenuRect.GetComponent<LeaderboardHighscore>();
        Assert.True(board.NotLoggedInState.activeSelf && !board.LoggedInState.activeSelf);
        Assert.Equal(("-", "-", "Panzer III"), (board.WorldRank.text, board.SocialRank.text, board.TankName.text));
        Tap("LogIn");
        Assert.True(board.NotLoggedInState.activeSelf && !board.LoggedInState.activeSelf);
        board.transform.Find("Back").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(Scenes.MainMenu, MenuManager.Instance.currentMenu.Id);

        var endless = new GameObject("EndlessManager");
        endless.SetActive(false);
        endless.AddComponent<EndlessManager>().SpawnsParent = new GameObject("Spawns").transform;
        endless.SetActive(true);
        EndlessManager.Instance.TotalWaveStats.Kills = 12;
        using (var log = new Log())
        {
            Scenes.LeaderboardPanel(null, true).gameObject.SetActive(true);
            EngineHost.Step();
            Assert.Contains("Social.ReportScore 12 to leaderboard_German_PanzerIV: not signed in", log.Text);
            Assert.Contains("Post score success: False", log.Text);
        }
        Assert.Equal(12, SecurePlayerPrefs.GetInt("EndlessKills", 0));

        // A ship type the panel has no board for: the post still goes, with an error; its 3 kills leave the best, 12, saved.
        EndlessManager.Instance.TotalWaveStats.Kills = 3;
        using (var log = new Log())
        {
            var other = Scenes.LeaderboardPanel(null, true);
            other.LeaderboardIDs = new LeaderboardHighscore.LeaderboardData[0];
            other.gameObject.SetActive(true);
            EngineHost.Step();
            Assert.Contains("Leaderboard ID is empty!", log.Text);
        }
        Assert.Equal(12, SecurePlayerPrefs.GetInt("EndlessKills", 0));
    }

    // Job 37: the mission's music plays its two tracks in order, wraps, and fades out on a win.
    [Fact]
    public void TheMissionMusicPlaysInOrderWrapsAndFadesOnAWin()
    {
        Start();
        LoadMission();
        Assert.True(EngineHost.RunUntil(() => Find("Music") != null && Find("Music").GetComponent<AudioSource>().isPlaying, 600));
        var source = Find("Music").GetComponent<AudioSource>();
        Assert.Equal("Track1", source.clip.name);
        float start = Time.time;
        Assert.True(EngineHost.RunUntil(() => source.clip.name == "Track2", 2000, 0.1f));
        Assert.InRange(Time.time - start, Scenes.MusicLengths[0] - 0.5f, Scenes.MusicLengths[0]);
        Assert.True(EngineHost.RunUntil(() => source.clip.name == "Track1", 2000, 0.1f));
        Assert.True(source.isPlaying);

        MissionEvents.MissionComplete();
        EngineHost.Run(7, 0.1f);
        Assert.Equal(0f, source.volume);
    }

    // Job 38: the house ad server's banner shows over the game and pauses it; a tap reports the click and resumes; a "zero" answer shows nothing; the next banner waits for its show timeout.
    [Fact]
    public void TheHouseAdShowsAServedBannerAndAClickReportsItAndResumes()
    {
        using (var server = new HouseAdServer())
        {
            vg_interstitialingame.houseadslink = server.Url;
            Start();
            var ad = UnityEngine.Object.FindObjectOfType<vg_interstitialingame>();
            EngineHost.Step();
            Assert.Single(server.Requests);
            Assert.False(ad.instcanvas.activeSelf);
            Assert.Equal(1f, Time.timeScale);

            // A 320x50 PNG's header is all the stand-in reads of the picture.
            var png = new byte[33];
            new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 1, 64, 0, 0, 0, 50 }.CopyTo(png, 0);
            server.Add(new HouseAdServer.Banner { SpotId = "7", AdId = "42", Link = "IAP:coins", ShowTimeout = 5, Image = png });
            Restart();
            ad = UnityEngine.Object.FindObjectOfType<vg_interstitialingame>();
            Assert.True(EngineHost.RunUntil(() => ad.instcanvas.activeSelf, 10));
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal((320, 50), (ad.instImage.sprite.texture.width, ad.instImage.sprite.texture.height));
            int now = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            Assert.InRange(PlayerPrefs.GetInt("vginstshowtimeoutpromo"), now + 299, now + 301);
            EngineHost.Step();
            Assert.Contains(server.Requests, r => r.Contains("impressieok=1&spotid=7&adid=42"));

            using (var log = new Log())
            {
                ad.instImage.GetComponent<Button>().onClick.Invoke();
                EngineHost.Run(3);
                Assert.Contains("show inapp -> coins", log.Text);
            }
            Assert.Contains(server.Requests, r => r.Contains("clicked=1&spotid=7&adid=42"));
            Assert.Equal(1f, Time.timeScale);
            Assert.False(ad.instcanvas.activeSelf);

            int asked = server.Requests.Length;
            Restart();
            EngineHost.Run(3);
            Assert.Equal(asked, server.Requests.Length);
        }
    }

    // Job 39: the cheats add gold twice and unlock every level and difficulty, shown after a restart.
    [Fact]
    public void TheCheatsAddGoldAndUnlockEveryLevelAfterARestart()
    {
        Start();
        Tap("AddHardCurrency");
        Tap("AddHardCurrency");
        Assert.Equal(20000, Account.Instance.HardCurrency);
        Tap("CompletedAllLevels");
        Assert.Equal(1, LevelManager.Instance.UnlockedLevels);

        Restart();
        Assert.Equal(20000, Account.Instance.HardCurrency);
        Assert.Equal(24, LevelManager.Instance.UnlockedLevels);
        for (int level = 0; level < 25; level++) Assert.Equal(3, LevelManager.Instance.GetDifficultyUnlocked(level));
    }

    // Job 40: the start-up's time check asks the daytime server on this machine: a good check with its time (3 days ahead of the device), which TimeEvents runs on from; with no server answering, a failed check with the device clock.
    [Fact]
    public void TheTimeCheckTakesTheDaytimeServersTimeOrFailsWithTheDeviceClock()
    {
        using (var server = new DaytimeServer(() => DateTime.UtcNow.AddDays(3)))
        {
            SecureTimeChecker.port = server.Port;
            Start();
            Assert.True(TimeEvents.GetLastTimeCheck().TimeSuccesfullChecked);
            Assert.InRange((TimeEvents.CurrentUTCTime - DateTime.UtcNow.AddDays(3)).TotalSeconds, -2, 2);
        }
        Restart();
        Assert.False(TimeEvents.GetLastTimeCheck().TimeSuccesfullChecked);
        Assert.InRange((TimeEvents.CurrentUTCTime - DateTime.UtcNow).TotalSeconds, -2, 2);
    }
}
