// Stand-in for UnityEngine.Physics, Ray, RaycastHit, Collider, BoxCollider and SphereCollider (Unity engine, not available here).
// As the stand-in's rule, a 3D ray also hits 2D colliders: where it crosses the collider's z plane inside its XY shape.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        Vector3 m_Origin, m_Direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            m_Origin = origin;
            m_Direction = direction.normalized;
        }

        public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
        public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }

        public Vector3 GetPoint(float distance)
        {
            return m_Origin + m_Direction * distance;
        }

        public override string ToString()
        {
            return "Origin: " + m_Origin + ", Dir: " + m_Direction;
        }
    }

    public struct RaycastHit
    {
        internal Collider m_Collider;
        internal Transform m_Transform;
        Vector3 m_Point, m_Normal;
        float m_Distance;

        internal RaycastHit(Collider collider, Transform transform, Vector3 point, Vector3 normal, float distance)
        {
            m_Collider = collider;
            m_Transform = transform;
            m_Point = point;
            m_Normal = normal;
            m_Distance = distance;
        }

        public Collider collider { get { return m_Collider; } }
        public Transform transform { get { return m_Transform; } }
        public Vector3 point { get { return m_Point; } set { m_Point = value; } }
        public Vector3 normal { get { return m_Normal; } set { m_Normal = value; } }
        public float distance { get { return m_Distance; } set { m_Distance = value; } }
    }

    public abstract class Collider : Component
    {
        internal static readonly List<Collider> All = new List<Collider>();

        public bool enabled = true;
        public bool isTrigger;

        protected Collider()
        {
            All.Add(this);
        }

        internal bool Live
        {
            get { return this != null && enabled && gameObject != null && gameObject.activeInHierarchy; }
        }

        public Bounds bounds
        {
            get
            {
                Vector3 e = WorldExtents();
                return new Bounds(WorldCenter(), e * 2f);
            }
        }

        internal abstract Vector3 LocalCenter { get; }
        internal abstract Vector3 WorldExtents();

        internal Vector3 WorldCenter()
        {
            Vector3 c = LocalCenter, s = transform.lossyScale;
            return transform.position + transform.rotation * new Vector3(c.x * s.x, c.y * s.y, c.z * s.z);
        }

        // Distance along the ray (unit direction) to where it enters this collider; rays starting inside miss.
        internal abstract bool Raycast(Vector3 o, Vector3 d, out float t, out Vector3 normal);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        internal override Vector3 LocalCenter { get { return center; } }

        Vector3 Half()
        {
            Vector3 s = transform.lossyScale;
            return new Vector3(size.x / 2 * Mathf.Abs(s.x), size.y / 2 * Mathf.Abs(s.y), size.z / 2 * Mathf.Abs(s.z));
        }

        Vector3[] Axes()
        {
            Quaternion r = transform.rotation;
            return new[] { r * new Vector3(1, 0, 0), r * new Vector3(0, 1, 0), r * new Vector3(0, 0, 1) };
        }

        internal override Vector3 WorldExtents()
        {
            Vector3 h = Half();
            Vector3[] a = Axes();
            float[] e = new float[3];
            for (int i = 0; i < 3; i++)
                e[i] = Mathf.Abs(a[0][i]) * h.x + Mathf.Abs(a[1][i]) * h.y + Mathf.Abs(a[2][i]) * h.z;
            return new Vector3(e[0], e[1], e[2]);
        }

        internal override bool Raycast(Vector3 o, Vector3 d, out float t, out Vector3 normal)
        {
            t = 0;
            normal = Vector3.zero;
            Vector3 h = Half();
            Vector3[] a = Axes();
            Vector3 m = o - WorldCenter();
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            int axis = 0;
            for (int i = 0; i < 3; i++)
            {
                float lo = Vector3.Dot(m, a[i]), ld = Vector3.Dot(d, a[i]), e = h[i];
                if (Mathf.Abs(ld) < 1e-9f)
                {
                    if (Mathf.Abs(lo) > e) return false;
                    continue;
                }
                float t1 = (-e - lo) / ld, t2 = (e - lo) / ld;
                if (t1 > t2) { float k = t1; t1 = t2; t2 = k; }
                if (t1 > enter) { enter = t1; axis = i; }
                if (t2 < exit) exit = t2;
            }
            if (enter > exit || enter < 0) return false;
            t = enter;
            normal = a[axis] * -Mathf.Sign(Vector3.Dot(d, a[axis]));
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override Vector3 LocalCenter { get { return center; } }

        float WorldRadius()
        {
            Vector3 s = transform.lossyScale;
            return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
        }

        internal override Vector3 WorldExtents()
        {
            float r = WorldRadius();
            return new Vector3(r, r, r);
        }

        internal override bool Raycast(Vector3 o, Vector3 d, out float t, out Vector3 normal)
        {
            t = 0;
            normal = Vector3.zero;
            Vector3 c = WorldCenter();
            float r = WorldRadius();
            Vector3 m = o - c;
            float b = Vector3.Dot(m, d), cc = m.sqrMagnitude - r * r;
            if (cc <= 0 || b > 0) return false;
            float disc = b * b - cc;
            if (disc < 0) return false;
            t = -b - Mathf.Sqrt(disc);
            normal = (o + d * t - c).normalized;
            return true;
        }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        public static bool queriesHitTriggers = true;

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            Vector3 o = ray.origin, d = ray.direction;
            var hits = new List<RaycastHit>();
            Collider.All.RemoveAll(c => c == null);
            foreach (Collider c in Collider.All.ToArray())
            {
                if (!c.Live || (!queriesHitTriggers && c.isTrigger) || ((1 << c.gameObject.layer) & layerMask) == 0) continue;
                if (c.Raycast(o, d, out float t, out Vector3 n) && t <= maxDistance)
                    hits.Add(new RaycastHit(c, c.transform, o + d * t, n, t));
            }
            if (Mathf.Abs(d.z) > 1e-9f)
            {
                foreach (Collider2D c in Collider2D.All.ToArray())
                {
                    if (!c.Live || (!queriesHitTriggers && c.isTrigger) || ((1 << c.gameObject.layer) & layerMask) == 0) continue;
                    float t = (c.transform.position.z - o.z) / d.z;
                    if (t < 0 || t > maxDistance) continue;
                    Vector3 p = o + d * t;
                    if (c.OverlapPoint(p))
                        hits.Add(new RaycastHit(null, c.transform, p, new Vector3(0, 0, -Mathf.Sign(d.z)), t));
                }
            }
            // Hits come back sorted nearest first here, while Unity's Physics.RaycastAll returns
            // them in no guaranteed order.
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return RaycastAll(new Ray(origin, direction), maxDistance, layerMask);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
            return hits.Length > 0;
        }

        public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return RaycastAll(ray, maxDistance, layerMask).Length > 0;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), maxDistance, layerMask);
        }
    }
}
