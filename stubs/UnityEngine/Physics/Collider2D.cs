// Stand-in for UnityEngine.Collider2D, BoxCollider2D and CircleCollider2D (Unity engine, not available here).
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        // Every collider made; the queries skip destroyed, disabled and inactive ones.
        internal static readonly List<Collider2D> All = new List<Collider2D>();
        bool registered;

        public bool isTrigger;
        public Vector2 offset;

        protected Collider2D()
        {
            Register();
        }

        void OnEnable()
        {
            Register();
        }

        void Register()
        {
            if (!registered)
            {
                registered = true;
                All.Add(this);
            }
            Physics2D.Hook();
        }

        internal bool Live
        {
            get { return this != null && enabled && gameObject != null && gameObject.activeInHierarchy; }
        }

        internal abstract Shape2D Shape();

        // The shape the physics step synced this frame (Unity syncs transforms to physics at the step, so
        // queries see the colliders where the step left them); a collider the step did not see is read now.
        internal Shape2D synced;
        internal int syncedFrame = -1;

        internal Shape2D SyncedShape()
        {
            return syncedFrame == Time.frameCount ? synced : Shape();
        }

        public Bounds bounds
        {
            get
            {
                Shape2D s = Shape();
                Vector2 e = s.Extents();
                float z = transform.position.z;
                return new Bounds(new Vector3(s.c.x, s.c.y, z), new Vector3(e.x * 2, e.y * 2, 0));
            }
        }

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D[] rbs = t.gameObject.GetComponents<Rigidbody2D>();
                    if (rbs.Length > 0) return rbs[0];
                }
                return null;
            }
        }

        public bool OverlapPoint(Vector2 point)
        {
            return Shape().Contains(point);
        }

        public bool IsTouching(Collider2D collider)
        {
            return collider != null && Live && collider.Live && Shape().Overlaps(collider.Shape());
        }

        // World centre of a local point of this collider (offset etc.), scaled by lossyScale.
        internal Vector2 WorldPoint(Vector2 local)
        {
            Transform t = transform;
            Vector3 s = t.lossyScale;
            return t.position + t.rotation * new Vector3(local.x * s.x, local.y * s.y, 0);
        }

        internal Vector2 WorldRight()
        {
            Vector2 u = transform.rotation * new Vector3(1, 0, 0);
            return u.sqrMagnitude > 1e-12f ? u.normalized : new Vector2(1, 0);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public float edgeRadius;

        internal override Shape2D Shape()
        {
            Vector3 s = transform.lossyScale;
            Vector2 u = WorldRight();
            return Shape2D.Box(WorldPoint(offset), u, new Vector2(-u.y, u.x),
                size.x / 2 * Mathf.Abs(s.x), size.y / 2 * Mathf.Abs(s.y));
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Shape2D Shape()
        {
            Vector3 s = transform.lossyScale;
            return Shape2D.Circle(WorldPoint(offset), radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)));
        }
    }
}
