/*
 * Static easing curves that move a value from start to end as rate goes from 0 to 1, each with a
 * float and a Vector3 overload using the same formula per component. Every curve returns start at
 * rate 0 and end at rate 1; rate is not clamped, so values outside that range extrapolate.
 */
using UnityEngine;

namespace Project.Utility
{
    /// <summary>
    /// 緩急関数
    /// </summary>
    public sealed class Easing
    {
        #region 線形補間
        /// <summary>
        /// Linear
        /// </summary>
        public static float Linear(float start, float end, float rate)
        {
            // Straight blend: Linear(10, 20, 0.25) is 10 * 0.25 + 10 = 12.5.
            return (end - start) * rate + start;
        }
        /// <summary>
        /// Linear
        /// </summary>
        public static Vector3 Linear(Vector3 start, Vector3 end, float rate)
        {
            return (end - start) * rate + start;
        }
        #endregion

        #region EaseIn - 徐々に変わる

        #region EaseInQuad - 減衰多項式
        /// <summary>
        /// EaseInQuad
        /// </summary>
        public static float EaseInQuad(float start, float end, float rate)
        {
            // end is reused to hold the change from start to end.
            end -= start;
            // EaseInQuad(0, 10, 0.5) is 10 * 0.25 = 2.5, so half the time covers a quarter of the
            // distance.
            return end * rate * rate + start;
        }
        /// <summary>
        /// EaseInQuad
        /// </summary>
        public static Vector3 EaseInQuad(Vector3 start, Vector3 end, float rate)
        {
            end -= start;
            return end * rate * rate + start;
        }
        #endregion

        #region EaseInCubic - 増加する割合がゆっくり
        /// <summary>
        /// EaseInCubic
        /// </summary>
        public static float EaseInCubic(float start, float end, float rate)
        {
            end -= start;
            // EaseInCubic(0, 10, 0.5) is 10 * 0.125 = 1.25, slower at the start than the
            // quadratic.
            return end * rate * rate * rate + start;
        }
        /// <summary>
        /// EaseInCubic
        /// </summary>
        public static Vector3 EaseInCubic(Vector3 start, Vector3 end, float rate)
        {
            end -= start;
            return end * rate * rate * rate + start;
        }
        #endregion

        #endregion

        #region EaseOut - 徐々にやめる

        #region EaseOutQuad - 減衰多項式
        /// <summary>
        /// EaseOutQuad
        /// </summary>
        public static float EaseOutQuad(float start, float end, float rate)
        {
            end -= start;
            // Equals change * (2r - r*r); EaseOutQuad(0, 10, 0.5) is 10 * 0.75 = 7.5, the mirror
            // image of the ease-in.
            return -end * rate * (rate - 2) + start;
        }
        /// <summary>
        /// EaseOutQuad
        /// </summary>
        public static Vector3 EaseOutQuad(Vector3 start, Vector3 end, float rate)
        {
            end -= start;
            return -end * rate * (rate - 2) + start;
        }
        #endregion

        #region EaseOutCubic - 増加する割合がゆっくり
        /// <summary>
        /// EaseOutCubic
        /// </summary>
        public static float EaseOutCubic(float start, float end, float rate)
        {
            end -= start;
            // Shifting rate by -1 makes the curve 1 + (r - 1)^3; at rate 0.5 that is 1 - 0.125, so
            // EaseOutCubic(0, 10, 0.5) is 8.75.
            --rate;
            return end * (rate * rate * rate + 1) + start;
        }
        /// <summary>
        /// EaseOutCubic
        /// </summary>
        public static Vector3 EaseOutCubic(Vector3 start, Vector3 end, float rate)
        {
            end -= start;
            --rate;
            return end * (rate * rate * rate + 1) + start;
        }
        #endregion

        #endregion

        #region EaseInOut - 変化自体を非線形（ゆっくり「増える⇒やめる」を表現できる）

        #region EaseInOutQuad - 減衰多項式
        /// <summary>
        /// EaseInOutQuad
        /// </summary>
        public static float EaseInOutQuad(float start, float end, float rate)
        {
            // Scaling rate to 0..2 splits the curve at the midpoint: below 1 it is an ease-in over
            // half the change, so rate 0.25 from 0 to 10 gives 5 * 0.25 = 1.25.
            rate /= .5f;
            end -= start;
            if(rate < 1) return end / 2 * rate * rate + start;
            // The second half runs an ease-out from the midpoint; rate 0.75 becomes 0.5, giving -5
            // * (0.5 * -1.5 - 1) = 8.75.
            rate--;
            return -end / 2 * ((rate) * (rate - 2) - 1) + start;
        }
        /// <summary>
        /// EaseInOutQuad
        /// </summary>
        public static Vector3 EaseInOutQuad(Vector3 start, Vector3 end, float rate)
        {
            rate /= .5f;
            end -= start;
            if(rate < 1) return end / 2 * rate * rate + start;
            rate--;
            return -end / 2 * ((rate) * (rate - 2) - 1) + start;
        }
        #endregion

        #region EaseInOutCubic - 増加する割合がゆっくり
        /// <summary>
        /// EaseInOutCubic
        /// </summary>
        public static float EaseInOutCubic(float start, float end, float rate)
        {
            // Same midpoint split as EaseInOutQuad with cubic halves: rate 0.25 from 0 to 10 gives
            // 5 * 0.125 = 0.625.
            rate /= .5f;
            end -= start;
            if(rate < 1) return end / 2 * rate * rate * rate + start;
            // Rate 0.75 becomes 1.5 - 2 = -0.5, so the result is 5 * (-0.125 + 2) = 9.375.
            rate -= 2;
            return end / 2 * (rate * rate * rate + 2) + start;
        }
        /// <summary>
        /// EaseInOutCubic
        /// </summary>
        public static Vector3 EaseInOutCubic(Vector3 start, Vector3 end, float rate)
        {
            rate /= .5f;
            end -= start;
            if(rate < 1) return end / 2 * rate * rate * rate + start;
            rate -= 2;
            return end / 2 * (rate * rate * rate + 2) + start;
        }
        #endregion

        #endregion
    }
}
