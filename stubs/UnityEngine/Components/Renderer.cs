// Stand-in for UnityEngine.Renderer, SpriteRenderer, LineRenderer and MeshRenderer (Unity engine, not available here): state only, nothing is drawn.
namespace UnityEngine
{
    public enum SpriteDrawMode { Simple = 0, Sliced = 1, Tiled = 2 }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public int sortingLayerID;
        [SerializeField] Material m_Material;
        [SerializeField] Material[] m_Materials;

        /// <summary>
        /// Reading material here gives the same object as sharedMaterial, whereas Unity makes a
        /// copy for this renderer on first read.
        /// </summary>
        public Material material
        {
            get { return m_Material; }
            set { m_Material = value; m_Materials = null; }
        }

        public Material sharedMaterial
        {
            get { return m_Material; }
            set { material = value; }
        }

        public Material[] materials
        {
            get { return m_Materials ?? (m_Material != null ? new[] { m_Material } : new Material[0]); }
            set { m_Materials = value; m_Material = value != null && value.Length > 0 ? value[0] : null; }
        }

        public Material[] sharedMaterials
        {
            get { return materials; }
            set { materials = value; }
        }

        /// <summary>
        /// Unity's isVisible means some camera sees the renderer; here it only checks enabled and
        /// active.
        /// </summary>
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }

        /// <summary>
        /// The bounds are zero-sized at the transform's position, not the extent Unity computes
        /// from what is drawn.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public bool flipY;
        public Vector2 size = new Vector2(1, 1);
        public SpriteDrawMode drawMode;
    }

    public class LineRenderer : Renderer
    {
        [SerializeField] Vector3[] points = new Vector3[0];
        public float startWidth = 1f;
        public float endWidth = 1f;
        public float widthMultiplier = 1f;
        public Color startColor = Color.white;
        public Color endColor = Color.white;
        public bool useWorldSpace = true;
        public bool loop;

        public int positionCount
        {
            get { return points.Length; }
            set { System.Array.Resize(ref points, Mathf.Max(0, value)); }
        }

        public void SetPosition(int index, Vector3 position) { points[index] = position; }
        public Vector3 GetPosition(int index) { return points[index]; }

        public void SetPositions(Vector3[] positions)
        {
            int n = Mathf.Min(positions.Length, points.Length);
            System.Array.Copy(positions, points, n);
        }

        public int GetPositions(Vector3[] positions)
        {
            int n = Mathf.Min(positions.Length, points.Length);
            System.Array.Copy(points, positions, n);
            return n;
        }
    }
}
