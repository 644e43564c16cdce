// Stand-in for UnityEngine.TextMesh (Unity engine, not available here): holds the text and its look.
namespace UnityEngine
{
    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize;
        public float characterSize = 1f;
        public float lineSpacing = 1f;
        public float offsetZ;
        public bool richText = true;
    }
}
