/*
 * Keeps a session counter in PlayerPrefs. It reads 0 until it is first incremented, so the first
 * increment stores 1.
 */
using UnityEngine;

namespace Common.Utils
{
    public static class PlayerSession
    {
        const string SESSION_NO_ID = "playerSessionNo";

        public static void IncrementSessionNo()
        {
            PlayerPrefs.SetInt(SESSION_NO_ID, GetSessionNo() + 1);
        }

        public static int GetSessionNo()
        {
            return PlayerPrefs.GetInt(SESSION_NO_ID, 0);
        }
    }
}
