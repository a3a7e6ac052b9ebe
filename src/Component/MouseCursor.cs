/*
 * Converts the mouse's screen position into coordinates local to a serialized canvas. Awake caches
 * the canvas's RectTransform, so getAnchoredPos must not be called before Awake has run.
 */
using UnityEngine;

namespace Project.Component
{
    /// <summary>
    /// マウスカーソルの可視状態を管理するコンポーネント
    /// </summary>
    public sealed class MouseCursor : MonoBehaviour
    {
        private void Awake()
        {
            canvasRect = canvas.transform as RectTransform;
        }

        /// <summary>
        /// 座標を取得 (Anchored座標)
        /// </summary>
        /// <returns>被操作可能なキャンバスのAnchored座標</returns>
        public Vector2 getAnchoredPos()
        {
            Vector2 localPos;
            // The canvas's worldCamera is used for the conversion, and the result is relative to
            // the canvas RectTransform's pivot.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasRect, Input.mousePosition,
                                                                    canvas.worldCamera, out localPos);
            return localPos;
        }

        /// <summary>
        /// マウスカーソルの操作をとるキャンバス
        /// </summary>
        [SerializeField]
        private Canvas canvas;

        /// <summary>
        /// キャンバスのRectTransform
        /// </summary>
        private RectTransform canvasRect;
    }
}
