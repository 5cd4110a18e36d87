// Stand-in for Unity's device services (UnityEngine, UnityEngine.SocialPlatforms): PlayerPrefs kept in a
// file (PLAYERPREFS_FILE, default "player.prefs"), and Social handing on to the active platform.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> sValues;

        /// <summary>The file the prefs live in; a restart of the program reads it back.</summary>
        public static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "player.prefs";

        internal static void Load()
            => sValues = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();

        private static Dictionary<string, string> Values { get { if (sValues == null) Load(); return sValues; } }

        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value.ToString();
        public static void SetString(string key, string value) => Values[key] = value;
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
    }

    public static class Social
    {
        /// <summary>
        /// Active starts out null, and ResetWorld sets it back to null, so localUser, ReportScore
        /// and ShowLeaderboardUI throw until a platform is activated; Unity instead falls back to
        /// its built-in local platform.
        /// </summary>
        public static SocialPlatforms.ISocialPlatform Active { get; set; }
        public static SocialPlatforms.ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowLeaderboardUI();
    }

    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }
}
