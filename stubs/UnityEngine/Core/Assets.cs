// Stand-in for Unity's asset types: TextAsset, Sprite, Texture, AudioClip, Material, Shader, Font, ... (Unity engine, not available here).
using System;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// The asset types hold only names and a few stored or fixed values; Placeholder builds a blank
    /// named asset of a requested type, but never a component or game object.
    /// </summary>
    public class TextAsset : Object
    {
        readonly byte[] data;

        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(string name, byte[] bytes) { objName = name; data = bytes; }

        public byte[] bytes { get { return (byte[])data.Clone(); } }

        public string text
        {
            get
            {
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }

        public long dataSize { get { return data.Length; } }

        public override string ToString() { return text; }
    }

    public class Texture : Object
    {
        internal int widthValue = 64, heightValue = 64;
        public virtual int width { get { return widthValue; } set { widthValue = value; } }
        public virtual int height { get { return heightValue; } set { heightValue = value; } }
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { widthValue = width; heightValue = height; }
    }

    public sealed class Sprite : Object
    {
        Texture2D textureValue;
        Rect rectValue = new Rect(0f, 0f, 64f, 64f);
        Vector2 pivotValue = new Vector2(32f, 32f);
        float ppu = 100f;

        public Texture2D texture { get { return textureValue ?? (textureValue = new Texture2D { name = name }); } }
        public Rect rect { get { return rectValue; } }
        public Rect textureRect { get { return rectValue; } }
        public Vector2 pivot { get { return pivotValue; } }
        public float pixelsPerUnit { get { return ppu; } }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite
            {
                textureValue = texture,
                rectValue = rect,
                pivotValue = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
                ppu = pixelsPerUnit,
                objName = texture != null ? texture.name : ""
            };
        }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; internal set; }
        /// <summary>
        /// samples is always 0 and frequency always 44100 here, whatever the clip; Unity reports
        /// the clip's real values.
        /// </summary>
        public int samples { get { return 0; } }
        public int channels { get { return 1; } }
        public int frequency { get { return 44100; } }
    }

    public sealed class Shader : Object
    {
        /// <summary>
        /// Never returns null here; Unity returns null for an unknown shader name.
        /// </summary>
        public static Shader Find(string name) { return new Shader { objName = name }; }
    }

    public class Material : Object
    {
        public Material(Shader shader) { this.shader = shader; objName = shader != null ? shader.name : ""; }

        public Material(Material source)
        {
            shader = source.shader;
            color = source.color;
            mainTexture = source.mainTexture;
            objName = source.name;
        }

        internal Material() { }

        public Shader shader { get; set; }
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
        public Texture mainTexture { get; set; }
    }

    public sealed class Font : Object
    {
        public Font() { }
        public Font(string name) { objName = name; }
    }


    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
    }
}

namespace UnityEngine.StandIn
{
    internal static class Assets
    {
        /// <summary>A blank asset of the type, named name (stand-in for art that isn't there).</summary>
        internal static Object Placeholder(Type type, string name)
        {
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject)) return null;
            Object o;
            try
            {
                o = (Object)Activator.CreateInstance(type, true);
            }
            catch (Exception)
            {
                o = (Object)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            }
            o.objName = name;
            return o;
        }
    }
}
