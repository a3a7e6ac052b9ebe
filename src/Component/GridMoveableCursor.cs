using UnityEngine;

namespace Project.Component
{
    /// <summary>
    /// グリッド状カーソル移動可能コンポーネント
    /// </summary>
    public sealed class GridMoveableCursor : MonoBehaviour
    {
        /// <summary>
        /// 現在の位置
        /// ※ 要素番号
        /// </summary>
        public int CurrentIdx { get; set; }

        /// <summary>
        /// 横列最大数
        /// </summary>
        public int HorizontalCountMax { get { return horizontalCountMax; } }

        /// <summary>
        /// 要素数のセットアップ
        /// </summary>
        /// <param name="count">要素数</param>
        public void Setup(int count)
        {
            // Row count is rounded up, so 7 items with 3 per row give 3 rows; with a width of 0 or
            // less the rows and columns stay 0 and all moves are refused.
            this.count = count;
            row = 0;
            column = 0;
            if (0 < horizontalCountMax)
            {
                row = count / horizontalCountMax;
                if (count % horizontalCountMax != 0)
                {
                    row++;
                }
                column = horizontalCountMax;
            }
        }

        /// <summary>
        /// 上下移動
        /// </summary>
        /// <param name="isUp">
        /// 切り替え方向
        /// true:上 false:下
        /// </param>
        /// <returns>
        /// true:移動実施 false:移動なし
        /// </returns>
        public bool MoveVertical(bool isUp)
        {
            // 移動が可能かチェック
            if (row <= 1)
            {
                return false;
            }

            // Index to grid cell: with 3 per row, index 7 is column 1 of row 2.
            int hor = CurrentIdx % horizontalCountMax;
            int ver = CurrentIdx / horizontalCountMax;

            if (isUp)
            {
                ver--;
            }
            else
            {
                ver++;
            }

            // Without looping, moving above the top row is refused; a row below the grid is
            // caught by the later count check on indexes past the end.
            if (isLoopVertical)
            {
                if (ver >= row)
                {
                    ver = 0;
                }
                else if (ver < 0)
                {
                    ver = row - 1;
                }
            }
            else if (ver < 0)
            {
                return false;
            }

            CurrentIdx = hor + ver * horizontalCountMax;

            // The target cell is past the last item, which happens in a short last row; up-moves
            // land on the row above the last and down-moves wrap to the top row.
            if (count <= CurrentIdx)
            {
                if (isUp)
                {
                    ver = row - 2;
                }
                else
                {
                    ver = 0;
                }
                CurrentIdx = hor + ver * horizontalCountMax;
            }

            return true;
        }

        /// <summary>
        /// 左右移動
        /// </summary>
        /// <param name="isRight">
        /// 切り替え方向
        /// true:右 false:左
        /// </param>
        /// <returns>
        /// true:移動可能 false:移動不可
        /// </returns>
        public bool MoveHorizontal(bool isRight)
        {
            // 移動が可能かチェック
            if (column <= 1)
            {
                return false;
            }

            int hor = CurrentIdx % horizontalCountMax;
            int ver = CurrentIdx / horizontalCountMax;

            if (isRight)
            {
                hor++;
            }
            else
            {
                hor--;
            }

            if (isLoopHorizontal)
            {
                if (hor >= column)
                {
                    hor = 0;
                }
                else if (hor < 0)
                {
                    hor = column - 1;
                }
            }
            else
            {
                // Without looping, moving past either edge is refused and the index is left
                // unchanged.
                if (hor < 0 || hor >= column)
                {
                    return false;
                }
            }

            CurrentIdx = hor + ver * horizontalCountMax;

            // The target is past the last item in a short last row; moving right wraps to its
            // first cell and moving left goes to its last filled cell.
            if (count <= CurrentIdx)
            {
                // This is the number of filled cells in the last row, for example 7 items with 3
                // per row leave 1.
                int mod = count % horizontalCountMax;
                if (isRight)
                {
                    hor = 0;
                }
                else
                {
                    hor = mod - 1;
                }
                CurrentIdx = hor + ver * horizontalCountMax;
            }

            return true;
        }

        /// <summary>
        /// 縦列最大数
        /// </summary>
        [SerializeField] private int verticalCountMax = -1;

        /// <summary>
        /// 横列最大数
        /// </summary>
        [SerializeField] private int horizontalCountMax = -1;

        /// <summary>
        /// ループ判定(縦)
        /// </summary>
        [SerializeField] private bool isLoopVertical = default;

        /// <summary>
        /// ループ判定(横)
        /// </summary>
        [SerializeField] private bool isLoopHorizontal = default;

        /// <summary>
        /// 要素数
        /// </summary>
        private int count = 0;

        /// <summary>
        /// 行数
        /// </summary>
        private int row = 0;

        /// <summary>
        /// 列数
        /// </summary>
        private int column = 0;
    }
}
