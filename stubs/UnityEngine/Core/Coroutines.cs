// Stand-in for Unity's coroutines, yield instructions and Invoke scheduling (Unity engine, not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    /// <summary>
    /// Coroutines keeps a static list of routines, each with a stack of nested enumerators. Start
    /// runs the first step at once, and Step advances until a yield that must wait. Run resumes the
    /// routines whose wait is over, while Invokes keeps timed method calls that its own Run fires
    /// when due.
    /// </summary>
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal Coroutines.Routine routine;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float until = -1f;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }

        public override bool keepWaiting
        {
            get
            {
                if (until < 0f) until = Time.realtimeSinceStartup + waitTime;
                if (Time.realtimeSinceStartup + 1e-5f < until) return true;
                until = -1f;
                return false;
            }
        }

        public override void Reset() { until = -1f; }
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
        public bool isDone { get; internal set; }
        /// <summary>
        /// progress is only 0 or 1 here; Unity reports fractions while loading.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;
        public event Action<AsyncOperation> completed;

        internal void Finish()
        {
            isDone = true;
            completed?.Invoke(this);
        }
    }
}

namespace UnityEngine.StandIn
{
    internal static class Coroutines
    {
        internal enum Wait { Frame, Time, EndOfFrame, Custom, Routine, Async }

        internal sealed class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator root;
            public string method;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public Wait wait;
            public double until;
            public object on;
            public int frame;
            public bool done;
        }

        static readonly List<Routine> routines = new List<Routine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator e, string method)
        {
            if (e == null) return null;
            if (owner == null || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + (owner != null ? owner.name : "null") + "' is inactive!");
                return null;
            }
            var r = new Routine { owner = owner, root = e, method = method };
            r.stack.Push(e);
            routines.Add(r);
            var handle = new Coroutine { routine = r };
            Step(r);
            return handle;
        }

        static void Step(Routine r)
        {
            while (!r.done)
            {
                var top = r.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    Finish(r);
                    return;
                }
                if (r.done) return;
                if (!moved)
                {
                    r.stack.Pop();
                    if (r.stack.Count == 0)
                    {
                        Finish(r);
                        return;
                    }
                    continue;
                }
                r.frame = Time.frameCountValue;
                var y = top.Current;
                r.on = y;
                switch (y)
                {
                    case null:
                        r.wait = Wait.Frame;
                        return;
                    case WaitForSeconds ws:
                        r.wait = Wait.Time;
                        r.until = Time.timeValue + ws.seconds;
                        return;
                    case WaitForEndOfFrame _:
                        r.wait = Wait.EndOfFrame;
                        return;
                    case CustomYieldInstruction cy:
                        if (cy is WaitForSecondsRealtime wr)
                        {
                            wr.Reset();
                            _ = wr.keepWaiting;
                        }
                        r.wait = Wait.Custom;
                        return;
                    case IEnumerator nested:
                        r.stack.Push(nested);
                        continue;
                    case Coroutine c:
                        r.wait = Wait.Routine;
                        return;
                    case AsyncOperation _:
                        r.wait = Wait.Async;
                        return;
                    // WaitForFixedUpdate and any other unknown yield resume after one frame here;
                    // Unity resumes WaitForFixedUpdate after the physics step.
                    default:
                        r.wait = Wait.Frame;
                        return;
                }
            }
        }

        static void Finish(Routine r)
        {
            r.done = true;
            routines.Remove(r);
        }

        static bool Ready(Routine r)
        {
            switch (r.wait)
            {
                case Wait.Frame: case Wait.EndOfFrame: return true;
                case Wait.Time: return Time.timeValue + 1e-5 >= r.until;
                case Wait.Custom: return !((CustomYieldInstruction)r.on).keepWaiting;
                case Wait.Routine: return ((Coroutine)r.on).routine == null || ((Coroutine)r.on).routine.done;
                case Wait.Async: return ((AsyncOperation)r.on).isDone;
            }
            return false;
        }

        /// <summary>Resumes the coroutines whose wait is over (after Update), or the WaitForEndOfFrame ones.</summary>
        internal static void Run(bool endOfFrame)
        {
            foreach (var r in routines.ToArray())
            {
                if (r.done) continue;
                if (r.owner == null || !r.owner.gameObject.activeInHierarchy)
                {
                    Finish(r);
                    continue;
                }
                if ((r.wait == Wait.EndOfFrame) != endOfFrame) continue;
                if (!endOfFrame && r.frame >= Time.frameCountValue) continue;
                try
                {
                    if (!Ready(r)) continue;
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    Finish(r);
                    continue;
                }
                Step(r);
            }
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator e)
        {
            foreach (var r in routines.ToArray()) if (r.owner == owner && r.root == e) Finish(r);
        }

        internal static void Stop(MonoBehaviour owner, Coroutine c)
        {
            if (c?.routine != null && c.routine.owner == owner) Finish(c.routine);
        }

        internal static void Stop(MonoBehaviour owner, string method)
        {
            foreach (var r in routines.ToArray()) if (r.owner == owner && r.method == method) Finish(r);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var r in routines.ToArray()) if (ReferenceEquals(r.owner, owner)) Finish(r);
        }

        internal static void Reset() { routines.Clear(); }
    }

    internal static class Invokes
    {
        sealed class Entry
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public float rate;
            public bool cancelled;
        }

        static readonly List<Entry> entries = new List<Entry>();

        internal static void Add(MonoBehaviour owner, string method, float time, float rate)
        {
            entries.Add(new Entry { owner = owner, method = method, due = Time.timeValue + time, rate = rate });
        }

        internal static void Cancel(MonoBehaviour owner, string method)
        {
            foreach (var e in entries.ToArray())
                if (ReferenceEquals(e.owner, owner) && (method == null || e.method == method))
                {
                    e.cancelled = true;
                    entries.Remove(e);
                }
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            foreach (var e in entries)
                if (ReferenceEquals(e.owner, owner) && (method == null || e.method == method)) return true;
            return false;
        }

        internal static void Run()
        {
            foreach (var e in entries.ToArray())
            {
                if (e.cancelled) continue;
                if (e.owner == null)
                {
                    entries.Remove(e);
                    continue;
                }
                if (e.due > Time.timeValue + 1e-5) continue;
                if (e.rate > 0f) e.due += e.rate;
                else if (e.rate == 0f) e.due = Time.timeValue + 1e-9;
                else entries.Remove(e);
                var m = Engine.FindMethod(e.owner.GetType(), e.method, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
                else Engine.Call(e.owner, m, null);
            }
        }

        internal static void Reset() { entries.Clear(); }
    }
}
