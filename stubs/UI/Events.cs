// Stand-in for UnityEngine.Events: UnityEvent and UnityAction, listeners added and removed at run time and called in order.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // Run-time listeners are held outside the event object, so that a cloned component (Instantiate)
    // starts without them, as in the engine.
    [Serializable]
    public abstract class UnityEventBase
    {
        static readonly ConditionalWeakTable<UnityEventBase, List<Delegate>> listeners = new ConditionalWeakTable<UnityEventBase, List<Delegate>>();

        internal List<Delegate> Calls { get { return listeners.GetValue(this, e => new List<Delegate>()); } }

        internal void Add(Delegate call) { if (call != null) Calls.Add(call); }
        internal void Remove(Delegate call) { Calls.Remove(call); }

        // A listener whose target object has been destroyed is skipped, as in the engine.
        internal IEnumerable<Delegate> Live()
        {
            foreach (Delegate call in Calls.ToArray()) if (!(call.Target is Object target) || target != null) yield return call;
        }
    }

    // Listeners run in the order added (over a copy of the list, so they may add or remove listeners).
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }

        public void Invoke()
        {
            foreach (Delegate call in Live()) ((UnityAction)call)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate call in Live()) ((UnityAction<T0>)call)(arg0);
        }
    }
}
