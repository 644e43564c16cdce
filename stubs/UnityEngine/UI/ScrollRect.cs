// Stand-in for UnityEngine.UI.ScrollRect (Unity engine, not available here): holds its parts and scroll position; nothing scrolls on screen.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Keeps a scroll view's parts and a stored normalized position; setting the position here
    /// moves no content and fires onValueChanged at once on a change, while Unity's ScrollRect
    /// reads and writes it through the content's position.
    /// </summary>
    public class ScrollRect : UIBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] RectTransform m_Content;
        [SerializeField] RectTransform m_Viewport;
        [SerializeField] bool m_Horizontal = true;
        [SerializeField] bool m_Vertical = true;
        [NonSerialized] Vector2 m_Normalized = new Vector2(0f, 1f);
        [NonSerialized] Vector2 m_Velocity;
        [NonSerialized] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        public ScrollRectEvent onValueChanged
        {
            get => m_OnValueChanged ??= new ScrollRectEvent();
            set => m_OnValueChanged = value;
        }

        public RectTransform content
        {
            get => m_Content;
            set => m_Content = value;
        }

        public RectTransform viewport
        {
            get => m_Viewport;
            set => m_Viewport = value;
        }

        public bool horizontal
        {
            get => m_Horizontal;
            set => m_Horizontal = value;
        }

        public bool vertical
        {
            get => m_Vertical;
            set => m_Vertical = value;
        }

        public Vector2 velocity
        {
            get => m_Velocity;
            set => m_Velocity = value;
        }

        public void StopMovement() => m_Velocity = Vector2.zero;

        // (0,0) is the bottom left, (0,1) the top left, where a list starts.
        public Vector2 normalizedPosition
        {
            get => m_Normalized;
            set => SetNormalized(value);
        }

        public float horizontalNormalizedPosition
        {
            get => m_Normalized.x;
            set => SetNormalized(new Vector2(value, m_Normalized.y));
        }

        public float verticalNormalizedPosition
        {
            get => m_Normalized.y;
            set => SetNormalized(new Vector2(m_Normalized.x, value));
        }

        void SetNormalized(Vector2 v)
        {
            if (v == m_Normalized) return;
            m_Normalized = v;
            onValueChanged.Invoke(v);
        }
    }
}
