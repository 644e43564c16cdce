// Stand-in for TextMesh Pro's TextMeshProUGUI (TMPro, Unity package, not available here): a UI graphic holding its text.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : MaskableGraphic
    {
        [SerializeField] string m_text = "";

        public string text
        {
            get => m_text;
            set => m_text = value;
        }
    }
}
