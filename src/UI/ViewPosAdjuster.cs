/*
 * Places a panel next to a target element and keeps it inside a viewport. Adjust reads the world
 * corners of the viewport, the panel and the target, and turns them into rects. In horizontal mode
 * it puts the panel to the right of the target with tops aligned. It moves the panel to the
 * target's left when it would overflow on the right, and shifts it vertically when it would leave
 * the viewport.
 */
using UnityEngine;
using Project.Component;

namespace Project.UI
{
    /// <summary>
    /// Viewの位置を調整する
    /// </summary>
    sealed public class ViewPosAdjuster : MonoBehaviour
    {
        [SerializeField] bool isHorizontal = true;
        [SerializeField] RectTransform viewport;
        [SerializeField] RectTransform targetView;
        [SerializeField] bool isVertical;

        /// <summary>
        /// The corner buffers are reused across calls, so Adjust allocates no arrays.
        /// </summary>
        Vector3[] viewportCorners = new Vector3[4];
        Vector3[] targetViewCorners = new Vector3[4];
        Vector3[] followTargetRectCorners = new Vector3[4];

        //--------------------------------------------------------
        /// <summary>
        /// 終了調整
        /// </summary>
        //--------------------------------------------------------
        public void Adjust(RectTransform followTarget)
        {
            viewport.GetWorldCorners(viewportCorners);
            targetView.GetWorldCorners(targetViewCorners);
            followTarget.GetWorldCorners(followTargetRectCorners);

            var viewRect = ConvertToRect(viewportCorners);
            var targetRect = ConvertToRect(targetViewCorners);
            var followTargetRect = ConvertToRect(followTargetRectCorners);

            if (isHorizontal)
            {
                // Starts to the right of the target, with the panel's top aligned to the target's
                // top.
                targetRect.x = followTargetRect.xMax;
                targetRect.y = followTargetRect.yMax - targetRect.height;

                // はみ出ないための調整
                if (viewRect.xMax < targetRect.xMax) // 矩形の右端がビューポートの右端外になっているか
                {
                    // Moves to the left side of the target when the right edge overflows.
                    targetRect.x = followTargetRect.xMin - targetRect.width;
                }

                if (viewRect.yMax < targetRect.yMax) // 矩形の上端がビューポートの上端外になっているか
                {
                    targetRect.y = viewRect.yMax - targetRect.height;
                }

                if (targetRect.yMin < viewRect.yMin) // 矩形の下端がビューポートの下端外になっているか
                {
                    targetRect.y = viewRect.y;
                }
            }

            // Only the center is written back. When isHorizontal is false, the panel is set to its
            // own current center.
            targetView.position = targetRect.center;
        }

        /// <summary>
        /// 矩形情報に変換
        /// </summary>
        private Rect ConvertToRect(Vector3[] corners)
        {
            // GetWorldCorners gives the bottom-left corner first and the top-right corner third,
            // so these two define the rect. For example, corners (0,0) and (4,2) give width 4 and
            // height 2.
            return new Rect(corners[0].x, corners[0].y, corners[2].x - corners[0].x, corners[2].y - corners[0].y);
        }
    }
}
