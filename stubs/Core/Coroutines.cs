// Stand-in for the Unity engine's coroutines and Invoke: YieldInstruction, WaitForSeconds, WaitForEndOfFrame, Coroutine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Runs coroutines and Invoke calls on the simulated clock. Start steps a routine at once to
    /// its first yield, and RunFrame, RunEndOfFrame and Invokes.Run resume or call whatever is due
    /// when they are called; Compact drops finished routines. What a routine yields picks its wait:
    /// WaitForSeconds waits until that much game time has passed, WaitForEndOfFrame until
    /// RunEndOfFrame, an AsyncOperation until isDone, and a coroutine or nested IEnumerator until
    /// it finishes; anything else waits for the next frame. A routine stops for good when it
    /// throws, or at its next step once its owner is destroyed or its object is inactive.
    /// </summary>
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, Seconds, EndOfFrame, Child, Operation }

        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done, stopped;
        internal Wait wait;
        internal int resumeFrame;
        internal double until;
        internal Coroutine child;
        internal AsyncOperation operation;
        internal readonly List<Coroutine> waiters = new List<Coroutine>();

        internal Coroutine() { }
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();
        static List<Coroutine> endOfFrame = new List<Coroutine>();

        public static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new ArgumentNullException("routine");
            if (!Object.Alive(owner) || !owner.gameObjectValue.worldActive)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            running.Add(c);
            Step(c);
            return c;
        }

        public static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in running)
                if (ReferenceEquals(c.owner, owner)) c.stopped = true;
        }

        static bool OwnerLive(Coroutine c) { return Object.Alive(c.owner) && c.owner.gameObjectValue.worldActive; }

        static void Step(Coroutine c)
        {
            if (c.done || c.stopped) return;
            if (!OwnerLive(c)) { c.stopped = true; return; }
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e)
            {
                Engine.ReportException(e);
                c.stopped = true;
                return;
            }
            if (!more)
            {
                c.done = true;
                foreach (Coroutine waiter in c.waiters.ToArray())
                    if (waiter.wait == Coroutine.Wait.Child && waiter.child == c) Step(waiter);
                return;
            }
            object yielded = c.routine.Current;
            c.wait = Coroutine.Wait.Frame;
            c.resumeFrame = Time.frameCount + 1;
            if (yielded is WaitForSeconds seconds)
            {
                c.wait = Coroutine.Wait.Seconds;
                c.until = Time.timeAsDouble + seconds.seconds;
            }
            else if (yielded is WaitForEndOfFrame)
            {
                c.wait = Coroutine.Wait.EndOfFrame;
                endOfFrame.Add(c);
            }
            else if (yielded is AsyncOperation operation)
            {
                c.wait = Coroutine.Wait.Operation;
                c.operation = operation;
            }
            else
            {
                Coroutine child = yielded as Coroutine;
                if (child == null && yielded is IEnumerator nested) child = Start(c.owner, nested);
                if (child != null && !child.done && !child.stopped)
                {
                    c.wait = Coroutine.Wait.Child;
                    c.child = child;
                    child.waiters.Add(c);
                }
            }
        }

        public static void RunFrame()
        {
            double now = Time.timeAsDouble;
            int frame = Time.frameCount;
            for (int i = 0, n = running.Count; i < n; i++)
            {
                Coroutine c = running[i];
                if (c.done || c.stopped || frame < c.resumeFrame) continue;
                if (!OwnerLive(c)) { c.stopped = true; continue; }
                if (c.wait == Coroutine.Wait.Frame
                    || (c.wait == Coroutine.Wait.Seconds && now >= c.until)
                    || (c.wait == Coroutine.Wait.Operation && c.operation.isDone))
                    Step(c);
            }
        }

        public static void RunEndOfFrame()
        {
            List<Coroutine> due = endOfFrame;
            endOfFrame = new List<Coroutine>();
            foreach (Coroutine c in due)
                if (c.wait == Coroutine.Wait.EndOfFrame) Step(c);
        }

        public static void Compact() { running.RemoveAll(c => c.done || c.stopped); }

        public static void Clear()
        {
            foreach (Coroutine c in running) c.stopped = true;
            running.Clear();
            endOfFrame.Clear();
        }
    }

    internal static class Invokes
    {
        sealed class Entry
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
        }

        static readonly List<Entry> entries = new List<Entry>();

        public static void Add(MonoBehaviour owner, string method, float delay)
        {
            entries.Add(new Entry { owner = owner, method = method, due = Time.timeAsDouble + delay });
        }

        public static void Cancel(MonoBehaviour owner, string method)
        {
            entries.RemoveAll(e => ReferenceEquals(e.owner, owner) && (method == null || e.method == method));
        }

        public static void Run()
        {
            double now = Time.timeAsDouble;
            List<Entry> due = entries.FindAll(e => e.due <= now);
            if (due.Count == 0) return;
            entries.RemoveAll(e => e.due <= now);
            due.Sort((a, b) => a.due.CompareTo(b.due));
            foreach (Entry e in due)
            {
                if (!Object.Alive(e.owner)) continue;
                System.Reflection.MethodInfo m = Messages.FindNamed(e.owner.GetType(), e.method);
                if (m == null) Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
                else Messages.Call(e.owner, m);
            }
        }

        public static void Clear() { entries.Clear(); }
    }
}
