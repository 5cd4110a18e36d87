// Stand-in for the Google Play Games sign-in/leaderboard plug-in. Sign-in is not rebuilt: the
// local user always signs in, and leaderboards are kept in memory (best score per board).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder()
            {
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;

        public static bool DebugLogEnabled { get; set; }

        // A fresh world (Engine.ResetWorld) starts with empty boards.
        static PlayGamesPlatform() { Engine.Reset += () => instance = null; }

        readonly LocalUser user = new LocalUser();
        readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            if (instance == null) instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            if (instance == null) instance = new PlayGamesPlatform();
            Social.Active = instance;
            return instance;
        }

        public ILocalUser localUser
        {
            get { return user; }
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            long best;
            if (!bestScores.TryGetValue(board, out best) || score > best) bestScores[board] = score;
            // Calls back at once and always with true, while the plug-in waits for its server
            // request and can report false.
            if (callback != null) callback(true);
        }

        /// <summary>
        /// Writes each board's best score to the log, where the plug-in opens the Play Games
        /// leaderboard screen.
        /// </summary>
        public void ShowLeaderboardUI()
        {
            if (bestScores.Count == 0) Debug.Log("Leaderboard: no scores yet");
            foreach (KeyValuePair<string, long> entry in bestScores)
            {
                Debug.Log("Leaderboard " + entry.Key + ": " + user.userName + " " + entry.Value);
            }
        }

        class LocalUser : ILocalUser
        {
            public string userName
            {
                get { return "Player"; }
            }

            public void Authenticate(Action<bool> callback)
            {
                if (callback != null) callback(true);
            }
        }
    }
}
