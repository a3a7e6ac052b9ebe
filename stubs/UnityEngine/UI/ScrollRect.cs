// Stand-in for Unity's UnityEngine.UI.ScrollRect and CanvasScaler: they hold the values set on them; nothing scrolls or scales by itself.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        [SerializeField] private RectTransform m_Content;

        [SerializeField] private RectTransform m_Viewport;

        // Made on first use when the scene gave none.
        public RectTransform content => m_Content != null ? m_Content : (m_Content = CreateChild<RectTransform>("Content"));

        public RectTransform viewport => m_Viewport != null ? m_Viewport : (m_Viewport = CreateChild<RectTransform>("Viewport"));

        // The content has no velocity here; it moves only where it is placed.
        public void StopMovement()
        {
        }
    }

    public class CanvasScaler : UIBehaviour
    {
        [SerializeField] private float m_ReferencePixelsPerUnit = 100f;

        public float referencePixelsPerUnit => m_ReferencePixelsPerUnit;
    }
}
