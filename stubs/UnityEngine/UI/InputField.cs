// Stand-in for UnityEngine.UI.InputField (Unity engine, not available here): holds the text; the host types whole texts into it.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }
        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }
        [Serializable]
        public class EndEditEvent : UnityEvent<string> { }

        [SerializeField] Text m_TextComponent;
        [SerializeField] Graphic m_Placeholder;
        [SerializeField] ContentType m_ContentType;
        [SerializeField] int m_CharacterLimit;
        [SerializeField] string m_Text = "";
        [NonSerialized] OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [NonSerialized] EndEditEvent m_OnEndEdit = new EndEditEvent();
        [NonSerialized] SubmitEvent m_OnSubmit = new SubmitEvent();

        public OnChangeEvent onValueChanged
        {
            get => m_OnValueChanged ??= new OnChangeEvent();
            set => m_OnValueChanged = value;
        }

        public EndEditEvent onEndEdit
        {
            get => m_OnEndEdit ??= new EndEditEvent();
            set => m_OnEndEdit = value;
        }

        public SubmitEvent onSubmit
        {
            get => m_OnSubmit ??= new SubmitEvent();
            set => m_OnSubmit = value;
        }

        public Text textComponent
        {
            get => m_TextComponent;
            set { m_TextComponent = value; UpdateLabel(); }
        }

        public Graphic placeholder
        {
            get => m_Placeholder;
            set { m_Placeholder = value; UpdateLabel(); }
        }

        public ContentType contentType
        {
            get => m_ContentType;
            // Only stored here; Unity's setter also sets line type, input type, keyboard type and
            // character validation to match.
            set => m_ContentType = value;
        }

        public int characterLimit
        {
            get => m_CharacterLimit;
            set { m_CharacterLimit = Math.Max(0, value); SetText(m_Text, true); }
        }

        public string text
        {
            get => m_Text;
            set => SetText(value, true);
        }

        public void SetTextWithoutNotify(string input) => SetText(input, false);

        // Cut to characterLimit; onValueChanged fires only on a change.
        void SetText(string value, bool sendCallback)
        {
            value ??= "";
            // Only the length limit is applied here; Unity's InputField also drops newlines in
            // single-line fields and checks each character against the content type's validation.
            if (m_CharacterLimit > 0 && value.Length > m_CharacterLimit) value = value.Substring(0, m_CharacterLimit);
            if (m_Text == value) return;
            m_Text = value;
            UpdateLabel();
            if (sendCallback) onValueChanged.Invoke(m_Text);
        }

        // The label shows the text (masked for passwords); the placeholder shows while the text is empty.
        void UpdateLabel()
        {
            if (m_TextComponent != null)
            {
                bool masked = m_ContentType == ContentType.Password || m_ContentType == ContentType.Pin;
                m_TextComponent.text = masked ? new string('*', m_Text.Length) : m_Text;
            }
            if (m_Placeholder != null) m_Placeholder.enabled = m_Text.Length == 0;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            UpdateLabel();
        }
    }
}
