/*
 * Shows the player's world and social Google Play Games rank for the current tank's type, and
 * posts the endless-mode kill count. OnEnable switches between the logged-out and logged-in panels
 * and fetches ranks when the user is authenticated; LogIn does the same after a successful
 * authentication. The leaderboard is chosen by matching the current tank's TankType against
 * LeaderboardIDs. Kills reached while logged out are stored under "EndlessKills" and reported
 * later if they beat the loaded world score.
 */
using UnityEngine;
using WelbeVel;
using WelbeVel.Utility;
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

public partial class LeaderboardHighscore : MonoBehaviour 
{
    public GameObject NotLoggedInState;
    public GameObject LoggedInState;
    public UnityEngine.UI.Text WorldRank;
    public UnityEngine.UI.Text SocialRank;
    public UnityEngine.UI.Text TankName;
    public bool PostScoreOnStart;
    public LeaderboardData[] LeaderboardIDs;

    void OnEnable()
    {
        bool state = Social.localUser.authenticated;

        NotLoggedInState.SetActive(state == false);
        LoggedInState.SetActive(state == true);

        // Ranks read "-" until the asynchronous loads return. They are reset again on disable, so
        // old ranks never show when the panel reopens.
        WorldRank.text = "-";
        SocialRank.text = "-";

        TankName.text = Singleton<Database>.Instance.GetTankData(Singleton<Account>.Instance.CurrentShipIndex).UIFriendlyName;

        if(state == true)
        {
            FetchScore();
        }

    }

    void OnDisable()
    {
        WorldRank.text = "-";
        SocialRank.text = "-";
    }

    void Start()
    {
        if(PostScoreOnStart)
        {
            PostScore();
        }
    }

    /// <summary>
    /// Log in to google play games account 
    /// </summary>
    public void LogIn()
    {
        Social.localUser.Authenticate(LoggedIn);
    }

    private void LoggedIn(bool state)
    {
        if(state == true)
        {
            NotLoggedInState.SetActive(false);
            LoggedInState.SetActive(true);
            
            FetchScore();
        }
    }

    public void ShowLeaderboard()
    {
        Debug.Log("SHOW");
        Social.ShowLeaderboardUI();
    }

    private void PostScore()
    {
        var leaderboard = GetLeaderboardID();

        // While logged out, only a new best is stored: 12 kills over a stored 10 overwrites it,
        // while 8 kills does not.
        if(!Social.localUser.authenticated && EndlessManager.Instance.TotalWaveStats.Kills > SecurePlayerPrefs.GetInt("EndlessKills", 0))SecurePlayerPrefs.SetInt("EndlessKills", EndlessManager.Instance.TotalWaveStats.Kills);

        if(string.IsNullOrEmpty(leaderboard))
        {
            Debug.LogError("Leaderboard ID is empty!");
        }

        Social.ReportScore(EndlessManager.Instance.TotalWaveStats.Kills, leaderboard, (bool success) => 
        {
            Debug.Log("Post score success: " + success);
        });
    }

    private string GetLeaderboardID()
    {
        // The first entry with a matching TankType wins. With no match the result is null, and
        // FetchScore then skips loading.
        var type = Singleton<Database>.Instance.Tanks[Singleton<Account>.Instance.CurrentShipIndex].TankType;

        for (int i = 0; i < LeaderboardIDs.Length; i++)
        {
            if(type == LeaderboardIDs[i].TankType)
            {
                return LeaderboardIDs[i].LeaderBoardID;
            }
        }

        return null;
    }

    private void FetchScore()
    {
        var leaderboard = GetLeaderboardID();

        if(string.IsNullOrEmpty(leaderboard))
        {
            return;
        }

        // Both loads ask for one player-centered, all-time entry. The first reads the public
        // collection and the second the player's social circle, and each fills its own rank text.
        PlayGamesPlatform.Instance.LoadScores(leaderboard, LeaderboardStart.PlayerCentered, 1, LeaderboardCollection.Public, LeaderboardTimeSpan.AllTime, OnWorldScoreLoaded);
        PlayGamesPlatform.Instance.LoadScores(leaderboard, LeaderboardStart.PlayerCentered, 1, LeaderboardCollection.Social, LeaderboardTimeSpan.AllTime, OnSocialScoreLoaded);
    }

    private void OnWorldScoreLoaded(LeaderboardScoreData data)
    {
        // A rank of 0 means there is no rank, so it is shown as "-".
        WorldRank.text = data.PlayerScore.rank != 0 ? data.PlayerScore.rank.ToString() : "-";
        Debug.Log("Load global rank success");

        int score = SecurePlayerPrefs.GetInt("EndlessKills", 0);

        // Syncs the locally kept best score: a stored 15 against an online score of 9 reports 15,
        // while a stored 9 against 15 reports nothing.
        if(score > data.PlayerScore.value)
        {
            Social.ReportScore(score, GetLeaderboardID(), (bool success) => Debug.Log("Post score success: " + success));
        }
    }

    private void OnSocialScoreLoaded(LeaderboardScoreData data)
    {
        SocialRank.text = data.PlayerScore.rank != 0 ? data.PlayerScore.rank.ToString() : "-";
        Debug.Log("Load social rank success");
    }

    [Serializable]
    public partial class LeaderboardData
    {
        public TankType TankType;
        public string LeaderBoardID;
    }
}
