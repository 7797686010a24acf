/*
 * Maps level numbers to leaderboard ids and decides whether a level has a leaderboard. Only the
 * thirteen level numbers in the switch get an id; every other number yields "UNDEFINED". The
 * Android table is the single mapping, and both the generic and the iOS lookups derive from it. A
 * leaderboard is enabled only when the social platform is logged in and the level has a real id.
 */
using Common.Managers;

namespace Gameplay
{
    public static class RankingsIdentifiers
    {
        public static bool RankingsEnabledForLevelNo (int levelNo)
        {
            var socialPlatformManager = Manager.Get<SocialPlatformManager>();
            bool loggedIn = socialPlatformManager.social.isLoggedIn;

            // Short-circuits when logged out. Level 5 has no case, so it gets "UNDEFINED" and
            // returns false even when logged in.
            return loggedIn && AndroidRankingIdForLevelNo(levelNo) != "UNDEFINED";
        }

        public static string RankingIdForLevelNo(int levelNo)
        {
            // Returns the Android id on every platform; only iOSRankingIdForLevelNo adjusts the
            // id.
            return AndroidRankingIdForLevelNo(levelNo);
        }

		public static string AndroidRankingIdForLevelNo(int levelNo)
        {
            // Kept when no case matches, so callers must compare against this exact string.
            string id = "UNDEFINED";

            switch (levelNo)
            {
                case 3: // underline, 
                    id = "LEADERBOARD_ID_LEVEL_3"; 
                    break; 
                case 9: //triangle
					id = "LEADERBOARD_ID_LEVEL_9"; 
                    break; 
                case 12: // star
					id = "LEADERBOARD_ID_LEVEL_12"; 
                    break; 
                case 16: // bullseye
					id = "LEADERBOARD_ID_LEVEL_16"; 
                    break; 
                case 18: // zigzag
					id = "LEADERBOARD_ID_LEVEL_18"; 
                    break; 
                case 20: // ring
					id = "LEADERBOARD_ID_LEVEL_20"; 
                    break; 
                case 24: // spiral
					id = "LEADERBOARD_ID_LEVEL_24"; 
                    break; 
                case 27: // braille
					id = "LEADERBOARD_ID_LEVEL_27"; 
                    break; 
                case 30: // n
					id = "LEADERBOARD_ID_LEVEL_30"; 
                    break; 
                case 31: // s
					id = "LEADERBOARD_ID_LEVEL_31"; 
                    break; 
                case 34: // w
					id = "LEADERBOARD_ID_LEVEL_34"; 
                    break; 
                case 36: // e
					id = "LEADERBOARD_ID_LEVEL_36"; 
                    break; 
                case 40: // cross
					id = "LEADERBOARD_ID_LEVEL_40"; 
                    break; 
            }

            return id;
        }

        public static string iOSRankingIdForLevelNo (int levelNo)
        {
            // if we use '-' char in iOS id it crashes game. This is easy way to fix it and keep same number of id for both platforms.
            return AndroidRankingIdForLevelNo (levelNo).RemoveChar ('-');
        }
    }
}
