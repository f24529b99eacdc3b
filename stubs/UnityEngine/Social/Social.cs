// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms): no game service is reachable, so sign-in and score posts answer false.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        private static readonly LocalUser user = new LocalUser();

        public static ILocalUser localUser { get { return user; } }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("Social.ReportScore " + score + " to " + board + ": not signed in");
            if (callback != null) callback(false);
        }

        /// <summary>
        /// Does nothing here. On a platform with an active social service, Unity would open its
        /// leaderboard view.
        /// </summary>
        public static void ShowLeaderboardUI()
        {
        }

        private class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = false;
                if (callback != null) callback(authenticated);
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IScore
    {
        long value { get; }
        int rank { get; }
    }
}
