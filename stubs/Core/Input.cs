// Stand-in for the Unity engine's Input, KeyCode, Touch and Screen: holds what the host sets (axes, keys, touches, tilt).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { Space = 32, LeftShift = 304 }

    public enum TouchPhase { Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static Touch[] currentTouches = new Touch[0];

        // The device tilt; the host sets it.
        public static Vector3 acceleration { get; set; }

        public static Touch[] touches { get { return (Touch[])currentTouches.Clone(); } }

        public static float GetAxis(string axisName)
        {
            float value;
            // An axis that was never set gives 0 here, while Unity throws an ArgumentException.
            return axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        public static bool GetKey(KeyCode key) { return keys.Contains(key); }

        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        public static void SetTouches(params Touch[] touches) { currentTouches = touches; }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down) keys.Add(key);
            else keys.Remove(key);
        }

        internal static void Reset()
        {
            axes.Clear();
            keys.Clear();
            currentTouches = new Touch[0];
            acceleration = Vector3.zero;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These sizes are fixed here, while Unity reports the real screen.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
        public static float dpi { get { return 320f; } }
    }
}
