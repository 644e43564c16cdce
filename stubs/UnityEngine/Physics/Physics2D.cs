// Stand-in for UnityEngine.Physics2D (Unity engine, not available here): queries over the active, enabled 2D colliders
// in the XY plane, and the trigger messages, sent each frame before Update.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Physics2D
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        public static Vector2 gravity = new Vector2(0, -9.81f);
        public static bool queriesHitTriggers = true;
        public static bool queriesStartInColliders = true;

        internal static void Hook()
        {
            StandIn.Host.BeforeUpdate -= Step;
            StandIn.Host.BeforeUpdate += Step;
        }

        static bool Usable(Collider2D c, int layerMask)
        {
            return c.Live && (queriesHitTriggers || !c.isTrigger) && ((1 << c.gameObject.layer) & layerMask) != 0;
        }

        static List<Collider2D> Candidates(int layerMask)
        {
            var list = new List<Collider2D>();
            foreach (Collider2D c in Collider2D.All)
                if (Usable(c, layerMask)) list.Add(c);
            return list;
        }

        static RaycastHit2D[] Cast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            Vector2 d = direction.sqrMagnitude > 0 ? direction.normalized : Vector2.zero;
            var hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Candidates(layerMask))
            {
                Shape2D s = c.SyncedShape();
                if (!queriesStartInColliders && s.DistanceTo(origin) <= radius) continue;
                if (s.Cast(origin, radius, d, distance, out float t, out Vector2 point, out Vector2 normal))
                {
                    float fraction = float.IsInfinity(distance) || distance <= 0 ? 0f : t / distance;
                    hits.Add(new RaycastHit2D(c, point, normal, origin + d * t, t, fraction));
                }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D[] hits = Cast(origin, 0f, direction, distance, layerMask);
            return hits.Length > 0 ? hits[0] : default(RaycastHit2D);
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, 0f, direction, distance, layerMask);
        }

        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D[] hits = Cast(origin, radius, direction, distance, layerMask);
            return hits.Length > 0 ? hits[0] : default(RaycastHit2D);
        }

        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, radius, direction, distance, layerMask);
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D[] hits = LinecastAll(start, end, layerMask);
            return hits.Length > 0 ? hits[0] : default(RaycastHit2D);
        }

        public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
        {
            return Cast(start, 0f, end - start, (end - start).magnitude, layerMask);
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            Collider2D[] all = OverlapCircleAll(point, radius, layerMask);
            return all.Length > 0 ? all[0] : null;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            return Candidates(layerMask).Where(c => c.SyncedShape().DistanceTo(point) <= radius).ToArray();
        }

        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers)
        {
            return OverlapCircle(point, 0f, layerMask);
        }

        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers)
        {
            return OverlapCircleAll(point, 0f, layerMask);
        }

        // ---- per frame: bodies move, then trigger messages ----

        sealed class PairComparer : IEqualityComparer<(Collider2D, Collider2D)>
        {
            public bool Equals((Collider2D, Collider2D) x, (Collider2D, Collider2D) y)
            {
                return (ReferenceEquals(x.Item1, y.Item1) && ReferenceEquals(x.Item2, y.Item2))
                    || (ReferenceEquals(x.Item1, y.Item2) && ReferenceEquals(x.Item2, y.Item1));
            }

            public int GetHashCode((Collider2D, Collider2D) p)
            {
                return RuntimeHelpers.GetHashCode(p.Item1) ^ RuntimeHelpers.GetHashCode(p.Item2);
            }
        }

        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>(new PairComparer());
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        static void Step()
        {
            Collider2D.All.RemoveAll(c => c == null);
            Rigidbody2D.All.RemoveAll(b => b == null);
            // Bodies step once per rendered frame by Time.deltaTime here, while Unity by default
            // steps 2D physics on the fixed timestep, which may run several times or not at all in
            // a frame.
            foreach (Rigidbody2D b in Rigidbody2D.All.ToArray())
                if (b != null) b.Step(Time.deltaTime);

            var live = new List<Collider2D>();
            foreach (Collider2D c in Collider2D.All)
            {
                if (!c.Live) continue;
                live.Add(c);
                c.synced = c.Shape();
                c.syncedFrame = Time.frameCount;
            }
            var now = new HashSet<(Collider2D, Collider2D)>(new PairComparer());
            var events = new List<(string, Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D a = live[i], b = live[j];
                    // Only a trigger is required for a pair here; Unity also needs a Rigidbody2D
                    // on at least one of the two objects before it sends any trigger messages.
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (a.gameObject == b.gameObject) continue;
                    if (!a.synced.Overlaps(b.synced)) continue;
                    now.Add((a, b));
                    events.Add((touching.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D", a, b));
                }
            foreach (var p in touching)
                if (!now.Contains(p)) events.Insert(0, ("OnTriggerExit2D", p.Item1, p.Item2));
            touching = now;

            foreach (var (msg, a, b) in events)
            {
                Send(a, b, msg);
                Send(b, a, msg);
            }
        }

        static void Send(Collider2D to, Collider2D other, string msg)
        {
            if (to == null || to.gameObject == null) return;
            foreach (MonoBehaviour mb in to.gameObject.GetComponents<MonoBehaviour>())
            {
                if (mb == null) continue;
                MethodInfo m = Find(mb.GetType(), msg);
                if (m == null) continue;
                try
                {
                    m.Invoke(mb, m.GetParameters().Length == 1 ? new object[] { other } : null);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogError(e.InnerException != null ? e.InnerException.ToString() : e.ToString());
                }
            }
        }

        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                found = t.GetMethod(name, flags, null, new[] { typeof(Collider2D) }, null)
                    ?? t.GetMethod(name, flags, null, Type.EmptyTypes, null);
            }
            methods[(type, name)] = found;
            return found;
        }
    }
}
