/*
 * Abstract base for card UI built on BaseUI<T>: it keeps a card ID, a selection flag, a card image
 * and a Z rotation, and turns pointer hover and left click into two callbacks. Each callback has a
 * single slot, so OnHoverMouseCursor and OnClick replace whatever was registered before rather
 * than adding to it. Click lets code raise the same click callback without a pointer event.
 */
using Framework;
using Project.Common;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

namespace Project.UI
{
    /// <summary>
    /// カードの基底クラス
    /// </summary>
    public abstract class BaseCard<T> : BaseUI<T>, IPointerClickHandler, IPointerEnterHandler
    {
        /// <summary>
        /// カード ID
        /// </summary>
        public int ID { get; protected set; }

        /// <summary>
        /// フォーカスが当たっているか
        /// </summary>
        public bool IsSelect { get; protected set; }

        /// <summary>
        /// カードの画像をアタッチする
        /// </summary>
        public virtual void AttachCardImage(Sprite sprite)
        {
            // cardImage is assigned in the inspector; the given sprite replaces the current one.
            cardImage.sprite = sprite;
        }
        
        /// <summary>
        /// フォーカスのセットを行う
        /// </summary>
        /// <param name="isSelect"></param>
        public virtual void SetSelectState(bool isSelect)
        {
            // The base only records the flag; overrides can add visuals and call this to keep
            // IsSelect in step.
            IsSelect = isSelect;
        }
        
        /// <summary>
        /// カードを押下したとき用メソッド。
        /// 特定の条件で選択する場合用なので通常はクリック時のコールバックで十分です
        /// </summary>
        public void Click()
        {
            // Unlike OnPointerClick this skips the left-button check, and it does nothing if no
            // click callback is registered.
            onClick?.Invoke();
        }

        /// <summary>
        /// キャンバスグループ
        /// </summary>
        [SerializeField]
        protected CanvasGroup canvasGroup = null;

        /// <summary>
        /// カード画像
        /// </summary>
        [SerializeField]
        protected Image cardImage = default;

        /// <summary>
        /// カードの傾き
        /// </summary>
        protected float angle;

        /// <summary>
        /// マウスポインタでホバーされた時に呼ばれるコールバック
        /// </summary>
        protected Action onHoverMouseCursor;

        /// <summary>
        /// クリックした時に呼ばれるコールバック
        /// </summary>
        protected Action onClick;

        /// <summary>
        /// 角度のセット
        /// </summary>
        /// <param name="angle"></param>
        protected void SetAngle(float angle)
        {
            this.angle = angle;

            // Replaces the whole local rotation, so any X or Y tilt is reset; SetAngle(15) gives
            // local Euler angles (0, 0, 15).
            gameObject.transform.localEulerAngles = new Vector3(0.0f, 0.0f, angle);
        }

        //=================================================================================================================
        // マウスカーソルが当たったとき
        public void OnPointerEnter(UnityEngine.EventSystems.PointerEventData eventData)
        {
            // コールバック呼び出し
            onHoverMouseCursor?.Invoke();
        }

        //=================================================================================================================
        // マウスカーソルをクリックしたとき
        public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
        {
            // Only left clicks reach the click callback; right and middle clicks are ignored,
            // while hover has no such filter.
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }

            // コールバック呼び出し
            onClick?.Invoke();
        }

        /// <summary>
        /// マウスカーソルでホバーされたときのコールバックを受け取る
        /// </summary>
        /// <param name="action"></param>
        public void OnHoverMouseCursor(Action action)
        {
            // 登録
            onHoverMouseCursor = action;
        }

        /// <summary>
        /// クリックされたときのコールバックを受け取る
        /// </summary>
        /// <param name="action"></param>
        public void OnClick(Action action)
        {
            // 登録
            onClick = action;
        }
    }
}
