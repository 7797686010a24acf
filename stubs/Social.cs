// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms (the online games service): the local user is not signed in, so sign-in and reports answer false; only Social.SignInForTests signs in.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
        bool isFriend { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        bool underage { get; }
        void Authenticate(Action<bool> callback);
        void Authenticate(Action<bool, string> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }

    // The platform of this stand-in: nobody signs in except through Social.SignInForTests.
    public class LocalPlatform : ISocialPlatform
    {
        internal readonly LocalUser user = new LocalUser();

        // Achievement progress (0 to 100) and scores accepted while signed in.
        public readonly Dictionary<string, double> progress = new Dictionary<string, double>();
        public readonly List<KeyValuePair<string, long>> scores = new List<KeyValuePair<string, long>>();

        public ILocalUser localUser { get { return user; } }

        public void ReportProgress(string achievementID, double value, Action<bool> callback)
        {
            if (user.authenticated) progress[achievementID] = value;
            if (callback != null) callback(user.authenticated);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (user.authenticated) scores.Add(new KeyValuePair<string, long>(board, score));
            if (callback != null) callback(user.authenticated);
        }

        public void ShowAchievementsUI()
        {
            Console.WriteLine("Social: the achievements UI would open" + (user.authenticated ? "" : " (not signed in)"));
        }

        public void ShowLeaderboardUI()
        {
            Console.WriteLine("Social: the leaderboard UI would open" + (user.authenticated ? "" : " (not signed in)"));
        }
    }

    public class LocalUser : ILocalUser
    {
        internal bool signedIn;

        public string userName { get { return signedIn ? "TestPlayer" : "Lerpz"; } }
        public string id { get { return signedIn ? "1000" : "0"; } }
        public bool isFriend { get { return false; } }
        public bool underage { get { return false; } }
        public bool authenticated { get { return signedIn; } }

        // Answers at once: false, unless a test signed in.
        public void Authenticate(Action<bool> callback)
        {
            if (callback != null) callback(signedIn);
        }

        public void Authenticate(Action<bool, string> callback)
        {
            if (callback != null) callback(signedIn, signedIn ? null : "The online games service is not available");
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        static LocalPlatform platform = new LocalPlatform();
        static ISocialPlatform active;

        public static ISocialPlatform Active { get { return active ?? platform; } set { active = value; } }

        public static ILocalUser localUser { get { return Active.localUser; } }

        // The progress and scores the stand-in platform accepted (only while signed in).
        public static Dictionary<string, double> reportedProgress { get { return platform.progress; } }
        public static List<KeyValuePair<string, long>> reportedScores { get { return platform.scores; } }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }

        // For tests only: signs the local user of the stand-in platform in (or out again).
        public static void SignInForTests() { platform.user.signedIn = true; }
        public static void SignOutForTests() { platform.user.signedIn = false; }

        // Back to a signed-out user with nothing reported (for a fresh world).
        internal static void Reset()
        {
            platform = new LocalPlatform();
            active = null;
        }
    }
}
