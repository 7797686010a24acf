// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms (the online games service): the local user is not signed in, so sign-in and reports answer false; only Social.SignInForTests signs in.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
    }

    public class LocalUser : ILocalUser
    {
        internal bool signedIn;

        public bool authenticated { get { return signedIn; } }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        static readonly LocalUser user = new LocalUser();

        public static ILocalUser localUser { get { return user; } }

        public static void ShowAchievementsUI() { Console.WriteLine("Social: the achievements UI would open" + (user.signedIn ? "" : " (not signed in)")); }
        public static void ShowLeaderboardUI() { Console.WriteLine("Social: the leaderboard UI would open" + (user.signedIn ? "" : " (not signed in)")); }

        // For tests only: signs the local user in.
        public static void SignInForTests() { user.signedIn = true; }

        // Signed out (for a fresh world).
        internal static void Reset()
        {
            user.signedIn = false;
        }
    }
}
