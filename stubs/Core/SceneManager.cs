// Stand-in for the Unity engine's scene loading: SceneManager runs scene builders the host registered; AsyncOperation reports when it is done.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<KeyValuePair<string, AsyncOperation>> pending = new List<KeyValuePair<string, AsyncOperation>>();
        static readonly List<LoadSceneMode> pendingModes = new List<LoadSceneMode>();

        // The builder creates the scene's objects; it runs at the start of the frame after LoadSceneAsync.
        public static void Register(string name, Action build) { builders[name] = build; }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (!builders.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            AsyncOperation operation = new AsyncOperation();
            pending.Add(new KeyValuePair<string, AsyncOperation>(sceneName, operation));
            pendingModes.Add(mode);
            return operation;
        }

        public static bool UnloadScene(string sceneName)
        {
            bool any = false;
            foreach (GameObject go in new List<GameObject>(Engine.LiveGameObjects()))
                if (go.transform.parent == null && !go.isAsset && go.sceneName == sceneName)
                {
                    Engine.DestroyNow(go);
                    any = true;
                }
            return any;
        }

        internal static void ProcessPending()
        {
            while (pending.Count > 0)
            {
                string name = pending[0].Key;
                AsyncOperation operation = pending[0].Value;
                LoadSceneMode mode = pendingModes[0];
                pending.RemoveAt(0);
                pendingModes.RemoveAt(0);
                // Single mode destroys every live root object that is not flagged as an asset, and
                // makes no exception for DontDestroyOnLoad objects as Unity does.
                if (mode == LoadSceneMode.Single)
                    foreach (GameObject go in new List<GameObject>(Engine.LiveGameObjects()))
                        if (go.transform.parent == null && !go.isAsset) Engine.DestroyNow(go);
                string previous = Engine.creationScene;
                Engine.creationScene = name;
                try { builders[name](); }
                finally { Engine.creationScene = previous; }
                operation.isDone = true;
            }
        }

        internal static void ClearLoaded()
        {
            pending.Clear();
            pendingModes.Clear();
        }
    }
}
