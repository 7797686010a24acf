// Stand-in for the Unity engine's GameObject: components, activation, layers, tags, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformComponent;
        internal bool activeSelfValue = true;
        internal bool worldActive;
        internal bool isAsset;
        internal string sceneName;
        string tagValue = "Untagged";

        /// <summary>
        /// Any int is kept as the layer here, while Unity accepts only layers 0 to 31.
        /// </summary>
        public int layer;
        public bool isStatic;

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool live)
        {
            this.name = name;
            sceneName = Engine.creationScene;
            transformComponent = new Transform();
            transformComponent.gameObjectValue = this;
            components.Add(transformComponent);
            Engine.Register(this);
            worldActive = live;
        }

        public Transform transform { get { return transformComponent; } }

        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws for a tag that is not defined.
        /// </summary>
        public string tag { get { return tagValue; } set { tagValue = value; } }
        public bool CompareTag(string tag) { return tagValue == tag; }

        public bool activeSelf { get { return activeSelfValue; } }

        public bool activeInHierarchy { get { return ActiveInChain() && !transformComponent.root.gameObject.isAsset; } }

        // Active with all its parents, whether or not it belongs to an asset.
        internal bool ActiveInChain()
        {
            for (Transform t = transformComponent; t != null; t = t.parentTransform)
                if (!t.gameObjectValue.activeSelfValue) return false;
            return true;
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            activeSelfValue = value;
            Engine.RefreshActivation(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type) { return Engine.AddComponent(this, type); }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.isDestroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
                if (!c.isDestroyed && c is T t) found.Add(t);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            if (includeInactive || ActiveInChain()) Collect(this, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            foreach (Component c in go.components)
                if (!c.isDestroyed && c is T t) found.Add(t);
            foreach (Transform child in go.transformComponent.children.ToArray())
                if (includeInactive || child.gameObjectValue.activeSelfValue) Collect(child.gameObjectValue, includeInactive, found);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transformComponent; t != null; t = t.parentTransform)
            {
                if (!t.gameObjectValue.ActiveInChain()) continue;
                foreach (Component c in t.gameObjectValue.components)
                    if (!c.isDestroyed && c is T found) return found;
            }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            string[] path = name.TrimStart('/').Split('/');
            foreach (GameObject go in Engine.LiveGameObjects())
            {
                if (!go.worldActive || go.name != path[0]) continue;
                if (path.Length == 1) return go;
                if (go.transformComponent.parentTransform != null) continue;
                Transform found = go.transformComponent.Find(string.Join("/", path, 1, path.Length - 1));
                if (found != null && found.gameObject.worldActive) return found.gameObject;
            }
            return null;
        }
    }
}
