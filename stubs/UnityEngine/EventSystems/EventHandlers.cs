// Stand-in for Unity's pointer and drag handler interfaces in UnityEngine.EventSystems.
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Unlike Unity's, these interfaces extend no IEventSystemHandler.
    /// </summary>
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }

    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }

    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }

    public interface IDragHandler { void OnDrag(PointerEventData eventData); }

    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}
