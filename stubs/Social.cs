// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms (the online games service): the local user is not signed in, so sign-in and reports answer false; only Social.SignInForTests signs in.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string userName { get; }
        string id { get; }
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public class LocalUser : ILocalUser
    {
        internal bool signedIn;

        public string userName { get { return signedIn ? "TestPlayer" : ""; } }
        public string id { get { return signedIn ? "1000" : "0"; } }
        public bool authenticated { get { return signedIn; } }

        // Answers at once: false, unless a test signed in.
        public void Authenticate(Action<bool> callback) { if (callback != null) callback(signedIn); }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        static readonly LocalUser user = new LocalUser();

        // Achievement progress (0 to 100) by id, and (board, score) pairs, accepted while signed in.
        public static readonly Dictionary<string, double> reportedProgress = new Dictionary<string, double>();
        public static readonly List<KeyValuePair<string, long>> reportedScores = new List<KeyValuePair<string, long>>();

        public static ILocalUser localUser { get { return user; } }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (user.signedIn) reportedProgress[achievementID] = progress;
            if (callback != null) callback(user.signedIn);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (user.signedIn) reportedScores.Add(new KeyValuePair<string, long>(board, score));
            if (callback != null) callback(user.signedIn);
        }

        public static void ShowAchievementsUI() { Console.WriteLine("Social: the achievements UI would open" + (user.signedIn ? "" : " (not signed in)")); }
        public static void ShowLeaderboardUI() { Console.WriteLine("Social: the leaderboard UI would open" + (user.signedIn ? "" : " (not signed in)")); }

        // For tests only: signs the local user in.
        public static void SignInForTests() { user.signedIn = true; }

        // Signed out with nothing reported (for a fresh world).
        internal static void Reset()
        {
            user.signedIn = false;
            reportedProgress.Clear();
            reportedScores.Clear();
        }
    }
}
