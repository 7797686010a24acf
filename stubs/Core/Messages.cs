// Stand-in for the Unity engine's script messages: finds Awake, Start, Update, OnTriggerEnter, ... by name on any access level up the class chain.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal sealed class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, Messages> cache = new Dictionary<Type, Messages>();
        static readonly Dictionary<(Type, string), MethodInfo> namedCache = new Dictionary<(Type, string), MethodInfo>();

        public MethodInfo Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnGUI, OnDisable, OnDestroy;
        public MethodInfo OnTriggerEnter, OnTriggerStay, OnTriggerExit, OnCollisionEnter;

        public static Messages For(Type type)
        {
            Messages m;
            if (cache.TryGetValue(type, out m)) return m;
            m = new Messages
            {
                Awake = Find(type, "Awake", null),
                OnEnable = Find(type, "OnEnable", null),
                Start = Find(type, "Start", null),
                Update = Find(type, "Update", null),
                FixedUpdate = Find(type, "FixedUpdate", null),
                LateUpdate = Find(type, "LateUpdate", null),
                OnGUI = Find(type, "OnGUI", null),
                OnDisable = Find(type, "OnDisable", null),
                OnDestroy = Find(type, "OnDestroy", null),
                OnTriggerEnter = Find(type, "OnTriggerEnter", typeof(Collider)),
                OnTriggerStay = Find(type, "OnTriggerStay", typeof(Collider)),
                OnTriggerExit = Find(type, "OnTriggerExit", typeof(Collider)),
                OnCollisionEnter = Find(type, "OnCollisionEnter", typeof(Collision)),
            };
            cache[type] = m;
            return m;
        }

        // The most derived instance method of that name taking no argument (or one of argType).
        public static MethodInfo Find(Type type, string name, Type argType)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (MethodInfo method in t.GetMethods(Flags))
                {
                    if (method.Name != name || method.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = method.GetParameters();
                    if (ps.Length == 0 || (argType != null && ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(argType)))
                        return method;
                }
            return null;
        }

        public static MethodInfo FindNamed(Type type, string name)
        {
            MethodInfo m;
            if (!namedCache.TryGetValue((type, name), out m)) namedCache[(type, name)] = m = Find(type, name, null);
            return m;
        }

        // Calls the message; an exception is logged, as the engine does, and the frame goes on.
        public static void Call(Component target, MethodInfo method, object arg = null)
        {
            if (method == null) return;
            object result;
            try
            {
                result = method.Invoke(target, method.GetParameters().Length == 0 ? null : new object[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Engine.ReportException(e.InnerException ?? e);
                return;
            }
            IEnumerator routine = result as IEnumerator;
            MonoBehaviour behaviour = target as MonoBehaviour;
            // Any message that returns an IEnumerator is started as a coroutine here, Awake
            // included, while Unity never runs Awake as a coroutine.
            if (routine != null && behaviour != null) behaviour.StartCoroutine(routine);
        }
    }
}
