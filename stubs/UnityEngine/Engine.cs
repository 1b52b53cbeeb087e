// Stand-in for the Unity engine: the player loop. Keeps the scene's objects, sends the lifecycle messages
// (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy) in Unity's order, found by reflection,
// and carries out Destroy at the end of the frame. Every call into game code is wrapped: an exception is
// logged and the frame goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the scene in static lists that every call shares. GameObject constructors add to
    /// objects. Destroy queues an object in pending, or in timed when it has a delay. At the end of
    /// RunFrame, timed entries that are due go through Destroy, and then ProcessDestroys empties
    /// pending in rounds, because an OnDestroy sent while carrying one out can queue more. inFrame
    /// is set for the whole frame and put back to its earlier value afterwards.
    /// </summary>
    internal static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> pending = new List<Object>();
        static readonly List<KeyValuePair<Object, double>> timed = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static bool inFrame;   // inside a frame or a host event: scene loads wait for the frame's end

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static GameObject[] Live() { return objects.Where(g => !g.destroyed).ToArray(); }

        internal static bool Alive(Component c) { return (object)c != null && !c.destroyed; }

        // components of the scene's objects (only those active in the hierarchy unless includeInactive)
        internal static IEnumerable<Component> FindComponents(Type type, bool includeInactive)
        {
            foreach (GameObject go in Live())
                if (includeInactive || go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
        }

        // ---- components and their messages ----

        internal static Component AddComponent(GameObject go, Type type, Action<Component> serialized = null)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(go.tr is RectTransform)) ToRect(go);
                return go.tr;
            }
            if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
            {
                Debug.LogError("AddComponent asking for invalid type " + type.Name);
                return null;
            }
            if (type.Namespace == "UnityEngine.UI" && !(go.tr is RectTransform)) ToRect(go);   // UI parts require a RectTransform
            Component c;
            try { c = (Component)Activator.CreateInstance(type, true); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
            go.Attach(c);
            if (serialized != null) serialized(c);
            if (c is MonoBehaviour mb && !go.asset) Placeholders.Fill(mb);
            if (c is Behaviour b) Refresh(b);
            return c;
        }

        // swaps a plain Transform for a RectTransform in place (as Unity does when a UI part is added)
        static void ToRect(GameObject go)
        {
            Transform old = go.tr;
            RectTransform rt = new RectTransform();
            rt.localPosition = old.localPosition;
            rt.localEulerAngles = old.localEulerAngles;
            rt.localScale = old.localScale;
            rt.parentTr = old.parentTr;
            if ((object)old.parentTr != null) old.parentTr.children[old.parentTr.children.IndexOf(old)] = rt;
            foreach (Transform c in old.children) { c.parentTr = rt; rt.children.Add(c); }
            old.children.Clear();
            old.parentTr = null;
            go.Attach(rt);
        }

        // brings a behaviour's messages up to date with its object's active state and its enabled flag
        internal static void Refresh(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || mb.destroyed || (object)mb.owner == null) return;
            GameObject go = mb.owner;
            if (go.activeInHierarchy && !mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (!mb.awoken || mb.destroyed) return;
            bool want = mb.enabled && go.activeInHierarchy;
            if (want && !mb.onEnabled)
            {
                mb.onEnabled = true;
                Send(mb, "OnEnable");
            }
            else if (!want && mb.onEnabled)
            {
                mb.onEnabled = false;
                Send(mb, "OnDisable");
            }
            if (!go.activeInHierarchy) Scheduler.Stop(mb, co => true);   // deactivation stops coroutines
        }

        internal static void Refresh(GameObject go)
        {
            foreach (GameObject g in go.Hierarchy(true))
                foreach (Component c in g.components.ToArray())
                    if (c is Behaviour b) Refresh(b);
        }

        // a method by name on the type or its bases (any access), as Unity finds its messages; cached per type
        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.AssemblyQualifiedName + ":" + name;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                MethodInfo[] ms = t.GetMethods(flags).Where(m => m.Name == name).ToArray();
                found = ms.FirstOrDefault(m => m.GetParameters().Length == 0) ?? ms.FirstOrDefault();
            }
            methods[key] = found;
            return found;
        }

        internal static object Call(object target, MethodBase m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        internal static object Send(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), message);
            if (m == null || m.GetParameters().Length != args.Length) return null;
            return Call(mb, m, args.Length == 0 ? null : args);
        }

        static List<MonoBehaviour> Behaviours(Func<MonoBehaviour, bool> which)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in Live())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is MonoBehaviour mb && !mb.destroyed && mb.enabled && which(mb)) list.Add(mb);
            return list;
        }

        // sends a message to every active and enabled behaviour (OnApplicationPause, OnApplicationQuit)
        internal static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour mb in Behaviours(b => b.awoken))
                if (mb.isActiveAndEnabled && !mb.destroyed) Send(mb, message, args);
        }

        // ---- the frame ----

        internal static void RunFrame()
        {
            bool outer = inFrame;
            inFrame = true;
            try
            {
                Time.Advance();
                for (int pass = 0; pass < 10; pass++)   // Start once, before the first Update (also for objects made in Start)
                {
                    List<MonoBehaviour> starting = Behaviours(b => !b.started && b.awoken);
                    if (starting.Count == 0) break;
                    foreach (MonoBehaviour mb in starting)
                    {
                        if (mb.started || mb.destroyed || !mb.isActiveAndEnabled) continue;
                        mb.started = true;
                        if (Send(mb, "Start") is IEnumerator routine) mb.StartCoroutine(routine);
                    }
                }
                foreach (MonoBehaviour mb in Behaviours(b => b.started))
                    if (!mb.destroyed && mb.isActiveAndEnabled) Send(mb, "Update");
                Scheduler.Run(false);
                Scheduler.RunInvokes();
                foreach (MonoBehaviour mb in Behaviours(b => b.started))
                    if (!mb.destroyed && mb.isActiveAndEnabled) Send(mb, "LateUpdate");
                Scheduler.Run(true);
                Scenes.StepAsync();
                foreach (KeyValuePair<Object, double> d in timed.ToArray())
                    if (Time.scaled >= d.Value) { timed.Remove(d); Destroy(d.Key, 0f); }
                ProcessDestroys();
                Scenes.RunPending();
            }
            finally { inFrame = outer; }
        }

        // ---- destroying ----

        internal static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            if (t > 0f) { timed.Add(new KeyValuePair<Object, double>(obj, Time.scaled + t - Time.Epsilon)); return; }
            Mark(obj);
            pending.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj is Transform) return;
            Mark(obj);
            Carry(obj);
        }

        // destroyed objects compare equal to null at once
        static void Mark(Object obj)
        {
            // Unity keeps a destroyed object non-null until its end-of-frame destroy pass. This
            // stub sets the flag during the Destroy call itself, so the object reads as destroyed
            // at once, and for a GameObject so do its whole hierarchy and their components.
            obj.destroyed = true;
            if (obj is GameObject go)
                foreach (GameObject g in go.Hierarchy(true))
                {
                    g.destroyed = true;
                    foreach (Component c in g.components) c.destroyed = true;
                }
        }

        internal static void ProcessDestroys()
        {
            while (pending.Count > 0)
            {
                Object[] now = pending.ToArray();
                pending.Clear();
                foreach (Object obj in now) Carry(obj);
            }
        }

        // carries out a destroy: OnDisable, OnDestroy, then the object leaves the scene
        static void Carry(Object obj)
        {
            if (obj is GameObject go)
            {
                if (go.gone) return;
                List<GameObject> all = go.Hierarchy(true).ToList();
                foreach (GameObject g in all)
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour mb && mb.onEnabled) { mb.onEnabled = false; Send(mb, "OnDisable"); }
                foreach (GameObject g in all)
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour mb)
                        {
                            if (mb.awoken) { mb.awoken = false; Send(mb, "OnDestroy"); }
                            Scheduler.Forget(mb);
                        }
                if ((object)go.tr.parentTr != null) go.tr.parentTr.children.Remove(go.tr);
                go.tr.parentTr = null;
                foreach (GameObject g in all)
                {
                    g.gone = true;
                    objects.Remove(g);
                }
            }
            else if (obj is Component c && (object)c.owner != null && c.owner.components.Contains(c))
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.onEnabled) { mb.onEnabled = false; Send(mb, "OnDisable"); }
                    if (mb.awoken) { mb.awoken = false; Send(mb, "OnDestroy"); }
                    Scheduler.Forget(mb);
                }
                c.owner.components.Remove(c);
            }
        }

        // destroys the scene's root objects (all of them, or those not kept by DontDestroyOnLoad)
        internal static void DestroyAll(bool kept)
        {
            ProcessDestroys();
            foreach (GameObject go in Live())
                if ((object)go.tr.parentTr == null && (kept || !go.keepOnLoad)) { Mark(go); Carry(go); }
            ProcessDestroys();
        }

        internal static void Clear()
        {
            DestroyAll(true);
            objects.Clear();
            pending.Clear();
            timed.Clear();
            Scheduler.Clear();
        }
    }
}
