/*
 * Adds wrap-around cursor movement to SelectableButtonGroup by calling Hover on the neighbouring
 * button, whose group callback then updates currentIdx, the selection visuals and onSelected. If
 * that button is not selectable or not interactable, Hover returns early and the cursor stays put.
 */
using Framework;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
    /// <summary>
    /// 選択可能なボタンのグループ(ループ制)
    /// </summary>
    public sealed class LoopSelectableButtonGroup : SelectableButtonGroup
    {
        /// <summary>
        /// カーソルを更新する
        /// </summary>
        /// <param name="isPrev"></param>
        /// <param name="isNext"></param>
        /// <returns>入力が有効だったか？</returns>
        public bool UpdateCursor(bool isPrev, bool isNext)
        {
            // Previous wins when both inputs are set; the result is true whenever either input was
            // given.
            if (isPrev)
            {
                MoveCursorToPrev();
                return true;
            }

            if (isNext)
            {
                MoveCursorToNext();
                return true;
            }
            
            return false;
        }
        
        /// <summary>
        /// カーソルを次の要素へ移動させる.
        /// </summary>
        private void MoveCursorToNext()
        {
            var nextIdx = currentIdx + 1;
            // With 3 buttons and currentIdx 2, nextIdx 3 wraps to 0; currentIdx -1 moves to 0.
            if (nextIdx >= buttonList.Count)
            {
                nextIdx = 0;
            }
            
            buttonList[nextIdx].Hover();
        }
        
        /// <summary>
        /// カーソルを前の要素へ移動させる.
        /// </summary>
        private void MoveCursorToPrev()
        {
            var nextIdx = currentIdx - 1;
            // With currentIdx 0, nextIdx -1 wraps to the last button.
            if (nextIdx < 0)
            {
                nextIdx = buttonList.Count - 1;
            }
            
            buttonList[nextIdx].Hover();
        }
    }
}
