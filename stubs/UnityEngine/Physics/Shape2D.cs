// Stand-in helper for Unity's 2D physics (Unity engine, not available here): a collider's world shape in the XY plane.
namespace UnityEngine
{
    internal struct Shape2D
    {
        public bool circle;
        public Vector2 c, u, v;   // centre, box axes (unit)
        public float hx, hy, r;   // box half sizes, circle radius

        public static Shape2D Circle(Vector2 c, float r)
        {
            return new Shape2D { circle = true, c = c, r = r, u = new Vector2(1, 0), v = new Vector2(0, 1) };
        }

        /// <summary>
        /// A box has sharp corners here, whereas Unity rounds a BoxCollider2D's corners and widens
        /// it by its edgeRadius; no radius of that kind reaches these queries.
        /// </summary>
        public static Shape2D Box(Vector2 c, Vector2 u, Vector2 v, float hx, float hy)
        {
            return new Shape2D { c = c, u = u, v = v, hx = hx, hy = hy };
        }

        public Vector2 Extents()
        {
            if (circle) return new Vector2(r, r);
            return new Vector2(Mathf.Abs(u.x) * hx + Mathf.Abs(v.x) * hy, Mathf.Abs(u.y) * hx + Mathf.Abs(v.y) * hy);
        }

        Vector2 ToLocal(Vector2 p)
        {
            Vector2 m = p - c;
            return new Vector2(Vector2.Dot(m, u), Vector2.Dot(m, v));
        }

        Vector2 ToWorld(Vector2 l)
        {
            return c + u * l.x + v * l.y;
        }

        Vector2 ClampLocal(Vector2 l)
        {
            return new Vector2(Mathf.Clamp(l.x, -hx, hx), Mathf.Clamp(l.y, -hy, hy));
        }

        public bool Contains(Vector2 p)
        {
            return DistanceTo(p) <= 0f;
        }

        // Distance from p to the shape (0 inside).
        public float DistanceTo(Vector2 p)
        {
            if (circle) return Mathf.Max(0f, (p - c).magnitude - r);
            Vector2 l = ToLocal(p);
            return (l - ClampLocal(l)).magnitude;
        }

        public bool Overlaps(Shape2D o)
        {
            if (circle && o.circle) return (o.c - c).magnitude <= r + o.r;
            if (circle) return o.DistanceTo(c) <= r;
            if (o.circle) return DistanceTo(o.c) <= o.r;
            // Two boxes: separating axes.
            return !Separated(this, o, u) && !Separated(this, o, v) && !Separated(this, o, o.u) && !Separated(this, o, o.v);
        }

        static bool Separated(Shape2D a, Shape2D b, Vector2 axis)
        {
            float d = Mathf.Abs(Vector2.Dot(b.c - a.c, axis));
            return d > a.Radius(axis) + b.Radius(axis);
        }

        float Radius(Vector2 axis)
        {
            return Mathf.Abs(Vector2.Dot(u, axis)) * hx + Mathf.Abs(Vector2.Dot(v, axis)) * hy;
        }

        // A circle of radius rad moving from o along unit dir d; the first touch within max.
        public bool Cast(Vector2 o, float rad, Vector2 d, float max, out float t, out Vector2 point, out Vector2 normal)
        {
            t = 0;
            point = o;
            normal = -d;
            if (DistanceTo(o) <= rad) return true;   // starts in the collider
            if (circle)
            {
                if (!RayCircle(o - c, d, r + rad, out t) || t > max) return false;
                Vector2 cen = o + d * t;
                normal = (cen - c).normalized;
                point = c + normal * r;
                return true;
            }
            Vector2 lo = ToLocal(o);
            Vector2 ld = new Vector2(Vector2.Dot(d, u), Vector2.Dot(d, v));
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            int axis = 0;
            if (!Slab(lo.x, ld.x, hx + rad, ref enter, ref exit, ref axis, 0)) return false;
            if (!Slab(lo.y, ld.y, hy + rad, ref enter, ref exit, ref axis, 1)) return false;
            if (enter > exit || exit < 0) return false;
            t = Mathf.Max(enter, 0f);
            Vector2 p = lo + ld * t;
            if (rad > 0 && Mathf.Abs(p.x) > hx && Mathf.Abs(p.y) > hy)
            {
                Vector2 corner = new Vector2(Mathf.Sign(p.x) * hx, Mathf.Sign(p.y) * hy);
                if (!RayCircle(lo - corner, ld, rad, out t)) return false;
                p = lo + ld * t;
            }
            if (t > max) return false;
            Vector2 cp = ClampLocal(p);
            Vector2 n = p - cp;
            if (n.sqrMagnitude > 1e-10f) n = n.normalized;
            else n = axis == 0 ? new Vector2(-Mathf.Sign(ld.x), 0) : new Vector2(0, -Mathf.Sign(ld.y));
            point = ToWorld(cp);
            normal = u * n.x + v * n.y;
            return true;
        }

        static bool Slab(float o, float d, float e, ref float enter, ref float exit, ref int axis, int index)
        {
            if (Mathf.Abs(d) < 1e-9f) return Mathf.Abs(o) <= e;
            float t1 = (-e - o) / d, t2 = (e - o) / d;
            if (t1 > t2) { float k = t1; t1 = t2; t2 = k; }
            if (t1 > enter) { enter = t1; axis = index; }
            if (t2 < exit) exit = t2;
            return true;
        }

        // m = start relative to the centre, starting outside.
        static bool RayCircle(Vector2 m, Vector2 d, float r, out float t)
        {
            t = 0;
            float b = Vector2.Dot(m, d);
            float cc = m.sqrMagnitude - r * r;
            if (b > 0) return false;
            float disc = b * b - cc;
            if (disc < 0) return false;
            t = -b - Mathf.Sqrt(disc);
            if (t < 0) t = 0;
            return true;
        }
    }
}
