// Stand-in for the Unity engine: coroutines, the yield instructions and Invoke timers, stepped by the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;                       // the enumerator it was started with
        internal string method;                             // set when started by name
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;                               // what the coroutine last yielded
        internal int waitFrame;                             // frame in which it yielded
        internal double resumeAt;                           // for WaitForSeconds (scaled time)
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    // Unity runs these as nested enumerators: MoveNext answers keepWaiting
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly double until;
        public WaitForSecondsRealtime(float time) { until = Time.unscaled + time - Time.Epsilon; }
        public override bool keepWaiting { get { return Time.unscaled < until; } }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        internal int activateFrame = -1;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    // Runs coroutines and Invoke timers for the frame loop.
    internal static class Scheduler
    {
        static readonly List<Coroutine> running = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly Dictionary<Type, PropertyInfo> isDoneProps = new Dictionary<Type, PropertyInfo>();

        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double at;
            public float repeat;
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            if (routine == null) return null;
            Coroutine co = new Coroutine { owner = owner, routine = routine, method = method };
            co.stack.Push(routine);
            running.Add(co);
            Step(co);
            return co;
        }

        // runs the coroutine until its next yield (nested enumerators run at once, as Unity does)
        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.done) return;   // stopped from inside
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.wait = y;
                co.waitFrame = Time.frameCount;
                if (y is WaitForSeconds w) co.resumeAt = Time.scaled + w.seconds - Time.Epsilon;
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            co.stack.Clear();
            running.Remove(co);
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object y = co.wait;
            if (y is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (y is WaitForSeconds) return Time.scaled >= co.resumeAt && Time.frameCount > co.waitFrame;
            if (y is Coroutine c) return c.done;
            if (y is AsyncOperation op) return op.isDone;
            if (y != null)
            {
                // Any other yielded object with a public bool isDone property holds the coroutine
                // until that property reads true, unlike Unity, which resumes on the next frame
                // for a yielded object it does not know.
                PropertyInfo p = IsDoneProperty(y.GetType());
                if (p != null) return (bool)p.GetValue(y);
            }
            // A WaitForFixedUpdate has no case of its own, so it falls through to here and resumes
            // in the first normal run of a later frame, as null does, unlike Unity, which resumes
            // it after the fixed physics step.
            return Time.frameCount > co.waitFrame;
        }

        static PropertyInfo IsDoneProperty(Type t)
        {
            PropertyInfo p;
            if (!isDoneProps.TryGetValue(t, out p))
            {
                p = t.GetProperty("isDone", BindingFlags.Public | BindingFlags.Instance);
                if (p != null && p.PropertyType != typeof(bool)) p = null;
                isDoneProps[t] = p;
            }
            return p;
        }

        // resumes every coroutine whose wait is over (endOfFrame: those waiting for WaitForEndOfFrame)
        internal static void Run(bool endOfFrame)
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (co.done) continue;
                if (!Engine.Alive(co.owner)) { Finish(co); continue; }
                if (Ready(co, endOfFrame)) Step(co);
            }
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in running.ToArray())
                if (co.owner == (object)owner && match(co)) Finish(co);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            invokes.Add(new Invocation { owner = owner, method = method, at = Time.scaled + time - Time.Epsilon, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return invokes.Exists(i => i.owner == (object)owner && (method == null || i.method == method));
        }

        // calls the Invoke/InvokeRepeating methods that are due
        internal static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (!invokes.Contains(i)) continue;
                if (!Engine.Alive(i.owner)) { invokes.Remove(i); continue; }
                if (Time.scaled < i.at) continue;
                if (i.repeat > 0f) i.at += i.repeat;
                else invokes.Remove(i);
                MethodInfo m = Engine.FindMethod(i.owner.GetType(), i.method);
                if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
                else Engine.Call(i.owner, m, null);
            }
        }

        // drops everything of a destroyed behaviour
        internal static void Forget(MonoBehaviour owner)
        {
            Stop(owner, co => true);
            CancelInvoke(owner, null);
        }

        internal static void Clear()
        {
            foreach (Coroutine co in running.ToArray()) Finish(co);
            invokes.Clear();
        }
    }
}
