/*
 * A horizontal-only hit box: a width centred on the object's world x, exposed as Left, Right and
 * Center. It can be resized around a pivot and tested for overlap with another span through IsHit.
 */
using UnityEngine;

namespace Project.App.Battle
{
    /// <summary>
    /// 当たり判定の基底クラス
    /// </summary>
    public class Collider : MonoBehaviour
    {
        /// <summary>
        /// Uses only the world x and the raw width; the transform's scale is not applied to the
        /// span.
        /// </summary>
        public float Left => transform.position.x - width * 0.5f;

        public float Right => transform.position.x + width * 0.5f;

        public float Center => transform.position.x;

        [SerializeField] public float width = 1.0f;

        public enum Pivot
        {
            Center,
            Left,
            Right
        }

        /// <summary>
        /// Left and Right pivots shift the box half its width in parent space, so one edge sits at
        /// the parent's origin. For example, width 4 with Pivot.Left and an unscaled parent at x 10
        /// spans 6 to 10.
        /// </summary>
        public void Resize(float width, Pivot pivot)
        {
            this.width = width;

            switch (pivot)
            {
                case Pivot.Center:
                    transform.localPosition = Vector3.zero;
                    break;

                case Pivot.Left:
                    transform.localPosition = new Vector3(-width * 0.5f, 0.0f, 0.0f);
                    break;

                case Pivot.Right:
                    transform.localPosition = new Vector3(width * 0.5f, 0.0f, 0.0f);
                    break;
            }
        }

        /// <summary>
        /// Closed-interval overlap: touching edges count. For example, box 0 to 2 against span 2 to
        /// 5 hits on the first check. The test assumes left is not greater than right.
        /// </summary>
        public bool IsHit(float left, float right)
        {
            var l = Left;
            var r = Right;

            //左端が範囲内
            if (l <= left && left <= r)
                return true;

            //右端が範囲内
            if (l <= right && right <= r)
                return true;

            //左端が範囲外左
            if (left <= l && l <= right)
                return true;

            //右端が範囲外右
            if (left <= r && r <= right)
                return true;

            return false;
        }
    }
}
