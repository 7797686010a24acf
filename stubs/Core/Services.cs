// Stand-in for the Unity engine's Debug, Application, PlayerPrefs and Resources: console logging, recorded URLs, in-memory prefs, registered assets.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        public static void Log(object message) { Write(Text(message), LogType.Log, ""); }
        public static void LogWarning(object message) { Write(Text(message), LogType.Warning, "Warning: "); }
        public static void LogError(object message) { Write(Text(message), LogType.Error, "Error: "); }

        static string Text(object message) { return message == null ? "Null" : message.ToString(); }

        internal static void Write(string message, LogType type, string prefix)
        {
            Console.WriteLine(prefix + message);
            Application.LogCallback listeners = Application.listeners;
            if (listeners != null) listeners(message, "", type);
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        internal static LogCallback listeners;

        // Raised for every Debug.Log*, and for exceptions thrown by game code.
        public static event LogCallback logMessageReceived { add { listeners += value; } remove { listeners -= value; } }

        // Every address given to OpenURL, in order.
        public static readonly List<string> openedURLs = new List<string>();

        public static bool isPlaying { get { return true; } }

        public static void OpenURL(string url)
        {
            openedURLs.Add(url);
            Console.WriteLine("OpenURL: " + url);
        }
    }

    // Kept across Engine.Reset, as saved prefs outlive a restart; DeleteAll clears them.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); }

        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }

        static T Get<T>(string key, T defaultValue)
        {
            object value;
            return values.TryGetValue(key, out value) && value is T typed ? typed : defaultValue;
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        // What the host puts where the game expects a Resources asset; a GameObject becomes an asset (a prefab).
        public static void Register(string path, Object asset)
        {
            assets[path] = asset;
            if (asset is GameObject go) Engine.MarkAsset(go);
        }

        public static Object Load(string path)
        {
            Object asset;
            return assets.TryGetValue(path, out asset) && asset ? asset : null;
        }

        public static T Load<T>(string path) where T : Object { return Load(path) as T; }

        // Every asset of that type registered in the folder at path or below it.
        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> found = new List<T>();
            foreach (KeyValuePair<string, Object> pair in assets)
                if (pair.Key.StartsWith(path + "/") && pair.Value is T asset && asset) found.Add(asset);
            return found.ToArray();
        }

        internal static void Clear() { assets.Clear(); }
    }
}
