// Stand-in for the Unity engine's player loop: object registry, Awake/OnEnable/Start/Update/... dispatch, destroys, the frame driver the host and tests call.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> gameObjects = new List<GameObject>();
        static readonly List<Component> fixedList = new List<Component>();
        static readonly List<Component> updateList = new List<Component>();
        static readonly List<Component> lateList = new List<Component>();
        static readonly List<Component> guiList = new List<Component>();
        static readonly List<Component> pendingStart = new List<Component>();
        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        static readonly List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
        static readonly HashSet<Object> destroying = new HashSet<Object>(ReferenceEqualityComparer.Instance);
        static readonly List<KeyValuePair<GameObject, GameObject>> triggerStays = new List<KeyValuePair<GameObject, GameObject>>();

        internal const string DefaultScene = "";
        internal static string creationScene = DefaultScene;

        // ---- driver API ----

        public static void Reset()
        {
            foreach (GameObject go in gameObjects)
            {
                foreach (Component c in go.components) c.isDestroyed = true;
                go.isDestroyed = true;
            }
            gameObjects.Clear();
            fixedList.Clear(); updateList.Clear(); lateList.Clear(); guiList.Clear();
            pendingStart.Clear(); bodies.Clear(); pendingDestroys.Clear(); destroying.Clear(); triggerStays.Clear();
            creationScene = DefaultScene;
            Coroutines.Clear();
            Invokes.Clear();
            SceneManagement.SceneManager.ClearLoaded();
            Resources.Clear();
            Time.Reset();
            Input.Reset();
            Application.openedURLs.Clear();
            Application.listeners = null;
            StandIns.Reset();
        }

        public static void Frame(float dt = 1f / 60f)
        {
            // What the host or a test destroyed between frames goes at the end of the frame before.
            ProcessDestroys();
            Time.BeginFrame(dt);
            SceneManagement.SceneManager.ProcessPending();
            RunStarts();
            FixedSteps();
            RunStarts();
            Dispatch(updateList, m => m.Update);
            Invokes.Run();
            Coroutines.RunFrame();
            Dispatch(lateList, m => m.LateUpdate);
            Dispatch(guiList, m => m.OnGUI);
            Coroutines.RunEndOfFrame();
            ProcessDestroys();
            Compact();
        }

        // Marks a hierarchy as an asset (a prefab): no messages, not found by Find/FindObjectOfType; its clones are live.
        public static GameObject MarkAsset(GameObject go)
        {
            go.transform.root.gameObject.isAsset = true;
            RefreshActivation(go.transform.root.gameObject);
            return go;
        }

        /// <summary>
        /// Enter and exit go to both objects whether or not either has a Rigidbody or a trigger
        /// collider. Unity reports a trigger contact only when one side has a Rigidbody and one
        /// collider is a trigger.
        /// </summary>
        public static void SendTrigger(GameObject a, GameObject b, bool enter)
        {
            Collider colliderA = ColliderOf(a), colliderB = ColliderOf(b);
            int index = triggerStays.FindIndex(p => (p.Key == a && p.Value == b) || (p.Key == b && p.Value == a));
            if (enter && index < 0) triggerStays.Add(new KeyValuePair<GameObject, GameObject>(a, b));
            if (!enter && index >= 0) triggerStays.RemoveAt(index);
            Func<Messages, MethodInfo> pick = enter ? (Func<Messages, MethodInfo>)(m => m.OnTriggerEnter) : m => m.OnTriggerExit;
            Deliver(a, pick, colliderB);
            Deliver(b, pick, colliderA);
        }

        /// <summary>
        /// Only OnCollisionEnter is sent, to both objects, with no Rigidbody requirement. In Unity
        /// a collision needs a non-kinematic Rigidbody on one side, and OnCollisionStay and
        /// OnCollisionExit follow it.
        /// </summary>
        public static void SendCollision(GameObject a, GameObject b, float speed)
        {
            Vector3 positionA = a.transform.position, positionB = b.transform.position;
            Vector3 direction = (positionB - positionA).normalized;
            if (direction == Vector3.zero) direction = Vector3.forward;
            Vector3 contact = (positionA + positionB) * 0.5f;
            float massA = MassOf(a), massB = MassOf(b);
            // The impulse here is a made-up value, not the solver impulse Unity reports: reduced
            // mass times speed, with the contact at the midpoint. Masses 2 and 2 give 2·2/4 = 1,
            // so impulse equals speed. An object with no Rigidbody counts as infinite mass, so
            // against mass 3 the factor is 3.
            float reduced = float.IsInfinity(massA) && float.IsInfinity(massB) ? 1f
                : float.IsInfinity(massA) ? massB : float.IsInfinity(massB) ? massA : massA * massB / (massA + massB);
            Collider colliderA = ColliderOf(a), colliderB = ColliderOf(b);
            Deliver(a, m => m.OnCollisionEnter, new Collision(b, colliderB, -direction * speed, -direction * speed * reduced, contact));
            Deliver(b, m => m.OnCollisionEnter, new Collision(a, colliderA, direction * speed, direction * speed * reduced, contact));
        }

        // ---- registry and lifecycle ----

        internal static void Register(GameObject go) { gameObjects.Add(go); }

        internal static IEnumerable<GameObject> LiveGameObjects()
        {
            for (int i = 0; i < gameObjects.Count; i++)
                if (!gameObjects[i].isDestroyed) yield return gameObjects[i];
        }

        internal static IEnumerable<Object> FindLive(Type type)
        {
            for (int i = 0; i < gameObjects.Count; i++)
            {
                GameObject go = gameObjects[i];
                if (go.isDestroyed || !go.worldActive) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.components.ToArray())
                    if (!c.isDestroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (!Object.Alive(go)) throw new InvalidOperationException("The object of type 'GameObject' has been destroyed.");
            if (typeof(Transform).IsAssignableFrom(type)) return ReplaceTransform(go, type);
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
                throw new ArgumentException("AddComponent: " + type + " is not a component that can be added.");
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type needed in require.types)
                    if (needed != null && !needed.IsAbstract && go.GetComponent(needed) == null) AddComponent(go, needed);
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(go, c);
            if (go.worldActive) Wake(c);
            return c;
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.gameObjectValue = go;
            go.components.Add(c);
            Messages m = Messages.For(c.GetType());
            if (m.FixedUpdate != null) fixedList.Add(c);
            if (m.Update != null) updateList.Add(c);
            if (m.LateUpdate != null) lateList.Add(c);
            if (m.OnGUI != null) guiList.Add(c);
            if (c is Rigidbody body) bodies.Add(body);
        }

        static Component ReplaceTransform(GameObject go, Type type)
        {
            Transform old = go.transformComponent;
            if (type.IsInstanceOfType(old)) return old;
            Transform t = (Transform)Activator.CreateInstance(type, true);
            t.gameObjectValue = go;
            t.CopyLocalFrom(old);
            t.parentTransform = old.parentTransform;
            if (t.parentTransform != null) t.parentTransform.children[t.parentTransform.children.IndexOf(old)] = t;
            t.children.AddRange(old.children);
            foreach (Transform child in t.children) child.parentTransform = t;
            old.children.Clear();
            old.isDestroyed = true;
            go.components[go.components.IndexOf(old)] = t;
            go.transformComponent = t;
            return t;
        }

        static void Wake(Component c)
        {
            Messages m = Messages.For(c.GetType());
            if (!c.awakeCalled)
            {
                c.awakeCalled = true;
                Messages.Call(c, m.Awake);
            }
            if (c.isDestroyed || !c.gameObjectValue.worldActive) return;
            Enable(c, m);
        }

        static void Enable(Component c, Messages m)
        {
            if (!c.IsEnabled || c.enabledCalled) return;
            c.enabledCalled = true;
            Messages.Call(c, m.OnEnable);
            if (c.startCalled) return;
            if (m.Start != null || m.Update != null || m.FixedUpdate != null || m.LateUpdate != null || m.OnGUI != null) pendingStart.Add(c);
            else c.startCalled = true;
        }

        static void Sleep(Component c)
        {
            if (!c.enabledCalled) return;
            c.enabledCalled = false;
            Messages.Call(c, Messages.For(c.GetType()).OnDisable);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.isDestroyed || !b.awakeCalled || b.gameObjectValue == null || !b.gameObjectValue.worldActive) return;
            if (b.enabledValue) Enable(b, Messages.For(b.GetType()));
            else Sleep(b);
        }

        internal static void RefreshActivation(GameObject go)
        {
            Transform parent = go.transformComponent.parentTransform;
            Refresh(go, parent == null ? !go.isAsset : parent.gameObjectValue.activeInHierarchy);
        }

        static void Refresh(GameObject go, bool parentActive)
        {
            if (go.isDestroyed) return;
            bool active = parentActive && go.activeSelfValue;
            if (active == go.worldActive) return;
            go.worldActive = active;
            foreach (Component c in go.components.ToArray())
            {
                if (go.worldActive != active || go.isDestroyed) return;
                if (c.isDestroyed) continue;
                if (active) Wake(c);
                else
                {
                    if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
                    Sleep(c);
                }
            }
            foreach (Transform child in go.transformComponent.children.ToArray())
            {
                if (go.worldActive != active) return;
                Refresh(child.gameObjectValue, active);
            }
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (!Object.Alive(obj)) return;
            if (obj is Transform) { TransformDestroyError(obj); return; }
            pendingDestroys.Add(new KeyValuePair<Object, double>(obj, Time.timeAsDouble + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj) || destroying.Contains(obj)) return;
            // Anything that is neither a GameObject nor a Component, such as a ScriptableObject,
            // is only marked destroyed, with no OnDisable or OnDestroy call. Unity sends a
            // destroyed ScriptableObject both.
            if (obj is GameObject go) DestroyGameObject(go);
            else if (obj is Transform) TransformDestroyError(obj);
            else if (obj is Component c)
            {
                destroying.Add(c);
                if (c is MonoBehaviour mb) { Coroutines.StopAll(mb); Invokes.Cancel(mb, null); }
                Sleep(c);
                if (c.awakeCalled) Messages.Call(c, Messages.For(c.GetType()).OnDestroy);
                c.isDestroyed = true;
                c.gameObjectValue.components.Remove(c);
                destroying.Remove(c);
            }
            else obj.isDestroyed = true;
        }

        static void TransformDestroyError(Object t)
        {
            Debug.LogError("Can't destroy Transform component of '" + t.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead. Destroying the transform component is not allowed.");
        }

        static void DestroyGameObject(GameObject go)
        {
            List<GameObject> subtree = new List<GameObject>();
            CollectSubtree(go, subtree);
            foreach (GameObject g in subtree) destroying.Add(g);
            foreach (GameObject g in subtree)
            {
                bool wasActive = g.worldActive;
                g.worldActive = false;
                foreach (Component c in g.components.ToArray())
                {
                    if (c is MonoBehaviour mb) { Coroutines.StopAll(mb); Invokes.Cancel(mb, null); }
                    if (wasActive && !c.isDestroyed) Sleep(c);
                }
            }
            foreach (GameObject g in subtree)
                foreach (Component c in g.components.ToArray())
                    if (c.awakeCalled && !c.isDestroyed) Messages.Call(c, Messages.For(c.GetType()).OnDestroy);
            foreach (GameObject g in subtree)
            {
                foreach (Component c in g.components) c.isDestroyed = true;
                g.isDestroyed = true;
                destroying.Remove(g);
            }
            Transform parent = go.transformComponent.parentTransform;
            if (parent != null) parent.children.Remove(go.transformComponent);
        }

        static void CollectSubtree(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transformComponent.children) CollectSubtree(child.gameObjectValue, into);
        }

        static void ProcessDestroys()
        {
            if (pendingDestroys.Count == 0) return;
            double now = Time.timeAsDouble;
            List<KeyValuePair<Object, double>> due = pendingDestroys.FindAll(p => p.Value <= now);
            pendingDestroys.RemoveAll(p => p.Value <= now);
            foreach (KeyValuePair<Object, double> p in due) DestroyNow(p.Key);
        }

        // ---- frame phases ----

        static void RunStarts()
        {
            for (int i = 0; i < pendingStart.Count; i++)
            {
                Component c = pendingStart[i];
                if (c.startCalled || c.isDestroyed || !c.enabledCalled || !c.gameObjectValue.worldActive) continue;
                c.startCalled = true;
                Messages.Call(c, Messages.For(c.GetType()).Start);
            }
            pendingStart.RemoveAll(c => c.startCalled || c.isDestroyed || !c.enabledCalled);
        }

        static void Dispatch(List<Component> list, Func<Messages, MethodInfo> pick)
        {
            for (int i = 0, n = list.Count; i < n; i++)
            {
                Component c = list[i];
                if (c.isDestroyed || !c.startCalled || !c.enabledCalled || !c.gameObjectValue.worldActive) continue;
                Messages.Call(c, pick(Messages.For(c.GetType())));
            }
        }

        static void FixedSteps()
        {
            double step = Time.fixedDeltaTime;
            if (step <= 0 || Time.timeScale <= 0) return;
            int maxSteps = Math.Max(1, (int)Math.Ceiling(Time.maximumDeltaTime / step));
            for (int n = 0; Time.fixedTimeAsDouble + step <= Time.timeAsDouble + 1e-7; n++)
            {
                if (n >= maxSteps) { Time.SkipFixedTo(Time.timeAsDouble); break; }
                Time.BeginFixedStep(step);
                try
                {
                    Dispatch(fixedList, m => m.FixedUpdate);
                    Physics.Step((float)step);
                    SendTriggerStays();
                }
                finally { Time.EndFixedStep(); }
            }
        }

        static void SendTriggerStays()
        {
            triggerStays.RemoveAll(p => !Object.Alive(p.Key) || !Object.Alive(p.Value));
            foreach (KeyValuePair<GameObject, GameObject> pair in triggerStays.ToArray())
            {
                if (!pair.Key.worldActive || !pair.Value.worldActive) continue;
                Deliver(pair.Key, m => m.OnTriggerStay, ColliderOf(pair.Value));
                Deliver(pair.Value, m => m.OnTriggerStay, ColliderOf(pair.Key));
            }
        }

        static void Compact()
        {
            gameObjects.RemoveAll(g => g.isDestroyed);
            fixedList.RemoveAll(c => c.isDestroyed);
            updateList.RemoveAll(c => c.isDestroyed);
            lateList.RemoveAll(c => c.isDestroyed);
            guiList.RemoveAll(c => c.isDestroyed);
            bodies.RemoveAll(c => c.isDestroyed);
            Coroutines.Compact();
        }

        // ---- physics messages ----

        static Collider ColliderOf(GameObject go)
        {
            Collider c = go.GetComponent<Collider>();
            return c != null ? c : go.GetComponentInChildren<Collider>(true);
        }

        static float MassOf(GameObject go)
        {
            Rigidbody body = go.GetComponentInParent<Rigidbody>();
            return body != null ? body.mass : float.PositiveInfinity;
        }

        // The object itself and, as the engine does, the object of the Rigidbody it belongs to.
        static void Deliver(GameObject target, Func<Messages, MethodInfo> pick, object arg)
        {
            if (!Object.Alive(target)) return;
            Rigidbody body = target.GetComponentInParent<Rigidbody>();
            DeliverTo(target, pick, arg);
            if (body != null && body.gameObject != target) DeliverTo(body.gameObject, pick, arg);
        }

        static void DeliverTo(GameObject go, Func<Messages, MethodInfo> pick, object arg)
        {
            if (!go.worldActive) return;
            foreach (Component c in go.components.ToArray())
                if (!c.isDestroyed && c.awakeCalled) Messages.Call(c, pick(Messages.For(c.GetType())), arg);
        }

        internal static void ReportException(Exception e)
        {
            Console.Error.WriteLine(e);
            Debug.Write(e.GetType().Name + ": " + e.Message, LogType.Exception, "Exception: ");
        }
    }
}
