// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms (the online games service): the local user is not signed in, so sign-in and reports answer false; only Social.SignInForTests signs in. Reports and opened screens are printed.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
    }

    public enum TimeScope { AllTime = 2 }

    public class LocalUser : ILocalUser
    {
        internal bool signedIn;

        public bool authenticated { get { return signedIn; } }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    public class GameCenterPlatform
    {
        public static void ShowLeaderboardUI(string leaderboardID, TimeScope timeScope)
        {
            Console.WriteLine("Social: the ranking " + leaderboardID + " (" + timeScope + ") would open" + (Social.localUser.authenticated ? "" : " (not signed in)"));
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        static readonly LocalUser user = new LocalUser();

        public static ILocalUser localUser { get { return user; } }

        public static void ShowAchievementsUI() { Console.WriteLine("Social: the achievements UI would open" + (user.signedIn ? "" : " (not signed in)")); }

        // The service takes a report only from a signed-in player; the callback hears whether it did.
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Console.WriteLine("Social: reported " + achievementID + " at " + progress + "%" + (user.signedIn ? ", accepted" : ", refused (not signed in)"));
            callback(user.signedIn);
        }

        // For tests only: signs the local user in.
        public static void SignInForTests() { user.signedIn = true; }

        // Signed out (for a fresh world).
        internal static void Reset()
        {
            user.signedIn = false;
        }
    }
}
