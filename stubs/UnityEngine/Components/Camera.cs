// Stand-in for UnityEngine.Camera (Unity engine, not available here). Looks down +z without rotation; the screen
// (Screen.width x Screen.height) is centred on the camera, orthographicSize is half its height in world units.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        static readonly List<Camera> cameras = new List<Camera>();

        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float depth;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public int cullingMask = -1;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;

        public Camera()
        {
            cameras.Add(this);
        }

        static IEnumerable<Camera> Live()
        {
            cameras.RemoveAll(c => c == null);
            return cameras.Where(c => c.enabled && c.gameObject != null && c.gameObject.activeInHierarchy).ToList();
        }

        public static Camera main
        {
            get
            {
                var live = Live();
                // This falls back to any live camera when none is tagged MainCamera, where Unity's
                // Camera.main gives null.
                return live.FirstOrDefault(c => c.gameObject.tag == "MainCamera") ?? live.FirstOrDefault();
            }
        }

        public static Camera[] allCameras { get { return Live().ToArray(); } }
        public static int allCamerasCount { get { return Live().Count(); } }

        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        // Half the view's height and width in world units at distance z in front of the camera.
        Vector2 HalfView(float z)
        {
            float h = orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(h * aspect, h);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector2 half = HalfView(position.z);
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x * 2 - 1) * half.x, c.y + (position.y * 2 - 1) * half.y, c.z + position.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float z = position.z - c.z;
            Vector2 half = HalfView(z);
            return new Vector3(((position.x - c.x) / half.x + 1) / 2, ((position.y - c.y) / half.y + 1) / 2, z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(position));
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x * Screen.width, position.y * Screen.height, position.z);
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            return ViewportPointToRay(ScreenToViewportPoint(pos));
        }

        public Ray ViewportPointToRay(Vector3 pos)
        {
            if (orthographic)
                return new Ray(ViewportToWorldPoint(new Vector3(pos.x, pos.y, nearClipPlane)), new Vector3(0, 0, 1));
            Vector3 near = ViewportToWorldPoint(new Vector3(pos.x, pos.y, nearClipPlane));
            return new Ray(transform.position, near - transform.position);
        }
    }
}
