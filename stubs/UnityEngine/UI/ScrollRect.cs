// Stand-in for Unity's UnityEngine.UI.ScrollRect and CanvasScaler: they hold the values set on them; nothing scrolls or scales by itself.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        [SerializeField] private RectTransform m_Content;

        [SerializeField] private RectTransform m_Viewport;

        // Made on first use when the scene gave none.
        public RectTransform content { get => m_Content != null ? m_Content : (m_Content = CreateChild<RectTransform>("Content")); set => m_Content = value; }

        public RectTransform viewport { get => m_Viewport != null ? m_Viewport : (m_Viewport = CreateChild<RectTransform>("Viewport")); set => m_Viewport = value; }

        // The content has no velocity here; it moves only where it is placed.
        public void StopMovement()
        {
        }
    }

    public class CanvasScaler : UIBehaviour
    {
        [SerializeField] private float m_ReferencePixelsPerUnit = 100f;

        public float referencePixelsPerUnit { get => m_ReferencePixelsPerUnit; set => m_ReferencePixelsPerUnit = value; }
    }
}
