/*
 * Selectable subclass that drives its own look and reports hover and click through callbacks.
 * Pointer down, up and exit are overridden with empty bodies, so Selectable's automatic state
 * changes on those events do not happen; pointer enter calls Hover and a click calls Press. Hover
 * and Press act only when selectable and interactable are both true, and each passes this
 * GameObject to a single registered callback. Visual state is set explicitly through
 * SetSelectState and SetDisabledState.
 */
using System;
using Framework;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Project.UI
{
    /// <summary>
    /// 選択可能なボタン.
    /// </summary>
    public class SelectableButton : UnityEngine.UI.Selectable, IPointerClickHandler
    {
        /// <summary>
        /// システム側でIDを判別するための値
        /// </summary>
        public int id;

        /// <summary>
        /// 選択可能かどうか
        /// </summary>
        public bool selectable = true;
        /// <summary>
        /// clickable gates only the pointer handlers; Hover and Press called from code still work
        /// when it is false.
        /// </summary>
        public bool clickable = true;

        /// <summary>
        /// 選択したときのコールバック
        /// </summary>
        private Action<GameObject> onSelected;

        /// <summary>
        /// プレスしたときのコールバック
        /// </summary>
        private Action<GameObject> onPressed;

        /// <summary>
        /// 選択状態をセットする.
        /// </summary>
        /// <param name="isSelect">選択しているか？</param>
        public virtual void SetSelectState(bool isSelect)
        {
            // The false argument requests a non-instant transition, so the Selectable's configured
            // transition plays.
            DoStateTransition(isSelect == true ? Selectable.SelectionState.Selected : Selectable.SelectionState.Normal, false);
        }

        /// <summary>
        /// 非アクティブ状態にする.
        /// </summary>
        public void SetDisabledState()
        {
            // Only the visual state changes; interactable is left as it is, so Hover and Press
            // still work.
            DoStateTransition(Selectable.SelectionState.Disabled, false);
        }

        /// <summary>
        /// ホバー時の処理
        /// </summary>
        public void Hover()
        {
            if (selectable == false)
            {
                return;
            }

            if (this.interactable == false)
            {
                return;
            }

            // The GameObject is passed so the receiver can read this button's id, as
            // SelectableButtonGroup does.
            onSelected?.Invoke(gameObject);
        }

        /// <summary>
        /// 押下時の処理
        /// </summary>
        public void Press()
        {
            if (selectable == false)
            {
                return;
            }

            if (this.interactable == false)
            {
                return;
            }

            onPressed?.Invoke(gameObject);
        }

        /// <summary>
        /// ポインタ押下時の処理.
        /// </summary>
        /// <param name="eventData">イベントデータ</param>
        public override void OnPointerDown(PointerEventData eventData)
        {
        }

        /// <summary>
        /// ポインタ進入時の処理.
        /// </summary>
        /// <param name="eventData">イベントデータ</param>
        public override void OnPointerEnter(PointerEventData eventData)
        {
            if(clickable == false)
            {
                return;
            }

            Hover();
        }

        /// <summary>
        /// ポインタ退出時の処理.
        /// </summary>
        /// <param name="eventData">イベントデータ</param>
        public override void OnPointerExit(PointerEventData eventData)
        {
        }

        /// <summary>
        /// ポインタクリック時の処理.
        /// </summary>
        /// <param name="eventData">イベントデータ</param>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (clickable == false)
            {
                return;
            }

            Press();
        }

        /// <summary>
        /// ポインタ開放時の処理.
        /// </summary>
        /// <param name="eventData">イベントデータ</param>
        public override void OnPointerUp(PointerEventData eventData)
        {
        }
        
        /// <summary>
        /// 選択したときのコールバックを登録する
        /// </summary>
        /// <param name="action"></param>
        public void OnSelectedButton(Action<GameObject> action)
        {
            // Assignment, not +=: registering again replaces the previous callback, and the same
            // holds for the press callback.
            onSelected = action;
        }

        /// <summary>
        /// プレスしたときのコールバックを登録する
        /// </summary>
        /// <param name="action"></param>
        public void OnPressedButton(Action<GameObject> action)
        {
            onPressed = action;
        }
    }
}
