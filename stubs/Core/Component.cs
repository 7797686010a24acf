// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour: component lookups, enabled, coroutines, Invoke.
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Components pass name, tag and component lookups on to their GameObject. In Unity every
    /// component has a GameObject, but here a component can have none: its name is then kept on the
    /// component itself, and tag, CompareTag and the lookups throw.
    /// </summary>
    public class Component : Object
    {
        internal GameObject gameObjectValue;
        internal bool awakeCalled, startCalled, enabledCalled;

        public GameObject gameObject { get { return gameObjectValue; } }
        public Transform transform { get { return gameObjectValue == null ? null : gameObjectValue.transformComponent; } }

        public override string name
        {
            get { return gameObjectValue == null ? base.name : gameObjectValue.name; }
            set { if (gameObjectValue == null) base.name = value; else gameObjectValue.name = value; }
        }

        public string tag { get { return gameObjectValue.tag; } set { gameObjectValue.tag = value; } }
        public bool CompareTag(string tag) { return gameObjectValue.CompareTag(tag); }

        public T GetComponent<T>() { return gameObjectValue.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObjectValue.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObjectValue.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObjectValue.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return gameObjectValue.GetComponentInParent<T>(); }

        // Whether the engine treats this component as switched on (Behaviour.enabled, Collider.enabled, ...).
        internal virtual bool IsEnabled { get { return true; } }
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                Engine.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled { get { return enabledValue && gameObjectValue != null && gameObjectValue.activeInHierarchy; } }

        internal override bool IsEnabled { get { return enabledValue; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine); }

        public void StopAllCoroutines() { Coroutines.StopAll(this); }

        public void Invoke(string methodName, float time) { Invokes.Add(this, methodName, time); }
    }
}
