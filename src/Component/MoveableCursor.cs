/*
 * Tracks a cursor index over a one-dimensional list of count elements. Setup must be called with
 * the element count before MoveNext or MovePrev. Both return false and leave CurrentIdx unchanged
 * when no move happens, and they wrap around the ends when isLoop is set in the inspector.
 */
using UnityEngine;

namespace Project.Component
{
    /// <summary>
    /// カーソル移動可能コンポーネント
    /// </summary>
    public sealed class MoveableCursor : MonoBehaviour
    {
        /// <summary>
        /// 現在の位置
        /// ※ 要素番号
        /// </summary>
        public int CurrentIdx { get; set; }

        /// <summary>
        /// 要素数のセットアップ
        /// </summary>
        /// <param name="count">要素数</param>
        public void Setup(int count)
        {
            // Only the count is stored; CurrentIdx is left as it is, and callers set it
            // themselves.
            this.count = count;
        }

        /// <summary>
        /// 次に移動できるかチェック
        /// </summary>
        /// <returns>
        /// true:移動可能 false:移動不可
        /// </returns>
        public bool MoveNext()
        {
            // 移動が可能かチェック
            if (count <= 1)
            {
                // With zero or one element there is nowhere to move, even when looping.
                return false;
            }

            int tmp = CurrentIdx + 1;
            if (isLoop)
            {
                // Example: count 3 and CurrentIdx 2 give tmp 3, which wraps to 0.
                if (count <= tmp)
                {
                    tmp = 0;
                }
            }
            else
            {
                // Without looping, the last element is a hard stop and the index stays put.
                if (count <= tmp)
                {
                    return false;
                }
            }
            CurrentIdx = tmp;
            return true;
        }

        /// <summary>
        /// 戻れるかチェック
        /// </summary>
        /// <returns>
        /// true:戻れる false:戻れない
        /// </returns>
        public bool MovePrev()
        {
            // 移動が可能かチェック
            if (count <= 1)
            {
                return false;
            }

            int tmp = CurrentIdx - 1;
            if (isLoop)
            {
                if (tmp < 0)
                {
                    // Example: count 3 and CurrentIdx 0 give tmp -1, which wraps to 2.
                    tmp = count - 1;
                }
            }
            else
            {
                if (tmp < 0)
                {
                    return false;
                }
            }
            CurrentIdx = tmp;
            return true;
        }

        /// <summary>
        /// ループ判定
        /// </summary>
        [SerializeField]
        private bool isLoop;

        /// <summary>
        /// 要素数
        /// </summary>
        private int count;
    }
}
