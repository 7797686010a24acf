// Stand-in for the Unity engine's Object and ScriptableObject: names, destroyed-equals-null, Destroy, Instantiate, FindObjectOfType(s).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Each object keeps a name and a destroyed flag that ==, != and the bool conversion read, so a
    /// destroyed object equals null. Destroy, Instantiate and the finds pass straight to Engine and
    /// Cloner.
    /// </summary>
    public class Object
    {
        string objectName = "";
        internal bool isDestroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        internal static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.isDestroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool aliveA = Alive(a), aliveB = Alive(b);
            if (!aliveA || !aliveB) return aliveA == aliveB;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return Alive(o); }

        public override bool Equals(object other)
        {
            if (other == null) return !Alive(this);
            Object o = other as Object;
            return !ReferenceEquals(o, null) && this == o;
        }

        public override int GetHashCode() { return base.GetHashCode(); }

        public override string ToString() { return Alive(this) ? name + " (" + GetType().FullName + ")" : "null"; }

        public static void Destroy(Object obj, float t = 0f) { Engine.ScheduleDestroy(obj, t); }

        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null); }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in Engine.FindLive(type)) return o;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (Object o in Engine.FindLive(typeof(T))) found.Add((T)o);
            return found.ToArray();
        }
    }

    public class ScriptableObject : Object
    {
    }
}
