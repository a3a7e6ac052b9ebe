/*
 * A selectable button that can also be dragged with the left mouse button to follow the pointer.
 * It reports drag start and end through single registered callbacks, and only right clicks reach
 * the base click handling.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Project.UI
{
    public class SelectableBattleCardButton : SelectableButton, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        private bool isDragging = false;

        private Action onBegenDrag = null;
        private Action onEndDrag = null;

        /// <summary>
        /// Left clicks are left to dragging; only the right button is passed on to the base button.
        /// </summary>
        public override void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Right)
            {
                return;
            }
            base.OnPointerClick(eventData);
        }

        /// <summary>
        /// A drag starts only when the inherited selectable flag is set and the left button is
        /// used.
        /// </summary>
        public void OnBeginDrag(PointerEventData eventData)
        {
            if (!selectable)
            {
                return;
            }
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            isDragging = true;
            onBegenDrag?.Invoke();
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            if (!isDragging)
            {
                return;
            }
            Vector3 worldPos = Camera.main.ScreenToWorldPoint(eventData.position);
            transform.position = worldPos;
        }

        /// <summary>
        /// The end callback fires only if a drag had started; the flag is cleared for any button.
        /// </summary>
        public void OnEndDrag(PointerEventData eventData)
        {
            if (isDragging)
            {
                onEndDrag?.Invoke();
            }
            isDragging = false;
        }

        /// <summary>
        /// Registering again replaces the earlier callback.
        /// </summary>
        public void OnBeginDrag(Action action)
        {
            this.onBegenDrag = action;
        }

        public void OnEndDrag(Action action)
        {
            this.onEndDrag = action;
        }
    }
}
