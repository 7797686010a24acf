/*
 * Converts race times in seconds to integer leaderboard scores in thousandths of a second and
 * back, and formats a time as minutes and seconds.
 */
using UnityEngine;
using Common.Managers;
using States;
namespace Gameplay
{
    public static class RankingsHelper
    {
        public const float TIME_DIVIDER = 1000.0f;

        public static long TimeToScore(float time)
        {
            return Mathf.FloorToInt(time * TIME_DIVIDER);
        }

        public static float ScoreToTime(long score)
        {
            return score / TIME_DIVIDER;
        }

        public static string FormatTime(float time)
        {
            // The fraction is dropped. For example, 125.7 gives 125 seconds, then 2 minutes and 5
            // seconds, which formats as "02:05".
            int seconds = Mathf.FloorToInt(time);

            int minutes = seconds / 60;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append (minutes.ToString("00"));
            sb.Append(":");
            sb.Append ((seconds % 60).ToString("00"));
            return sb.ToString();
        }
    }
}
