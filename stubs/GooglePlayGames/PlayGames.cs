// Stand-in for Google Play Games plugin types the game names (client interface, the platform's score loads, leaderboard data, Java result wrappers); nothing signs in, so a score load answers with no score (not authorized).
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public interface IClientImpl
    {
    }

    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public void LoadScores(string leaderboardId, BasicApi.LeaderboardStart start, int rowCount, BasicApi.LeaderboardCollection collection, BasicApi.LeaderboardTimeSpan timeSpan, Action<BasicApi.LeaderboardScoreData> callback)
        {
            Debug.Log("LoadScores can only be called after authentication.");
            // Always answers as if nobody signed in: the callback gets data with a null
            // PlayerScore and no leaderboard id or status, whereas the plugin marks such data
            // NotAuthorized.
            callback(new BasicApi.LeaderboardScoreData());
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardStart { TopScores = 1, PlayerCentered = 2 }

    public enum LeaderboardCollection { Public = 1, Social = 2 }

    public enum LeaderboardTimeSpan { Daily = 1, Weekly = 2, AllTime = 3 }

    public class LeaderboardScoreData
    {
        public IScore PlayerScore { get; internal set; }
    }
}

namespace GooglePlayGames.Android
{
    public class TokenResult : Com.Google.Android.Gms.Common.Api.Result
    {
        private readonly int statusCode;
        private readonly string authCode, email, idToken;

        /// <summary>
        /// No field is ever set in this stub, so each getter gives 0 or null.
        /// </summary>
        public int getStatusCode() { return statusCode; }
        public string getAuthCode() { return authCode; }
        public string getEmail() { return email; }
        public string getIdToken() { return idToken; }
    }
}

namespace Google.Developers
{
    public class JavaInterfaceProxy : AndroidJavaProxy
    {
        public JavaInterfaceProxy(string javaInterface) : base(javaInterface)
        {
        }
    }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public interface Result
    {
    }

    public interface ResultCallback<R> where R : Result
    {
    }

    public class Status
    {
        private readonly int statusCode;

        public int getStatusCode() { return statusCode; }
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class PlayerStats
    {
    }

    public class Stats_LoadPlayerStatsResultObject : Com.Google.Android.Gms.Common.Api.Result
    {
        private readonly Com.Google.Android.Gms.Common.Api.Status status;
        private readonly PlayerStats playerStats;

        public Com.Google.Android.Gms.Common.Api.Status getStatus() { return status; }
        public PlayerStats getPlayerStats() { return playerStats; }
    }
}
