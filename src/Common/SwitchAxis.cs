/*
 * Stores one axis binding for SwitchInputController: the controller, an Analog input, a flag for
 * the vertical direction, and Digital keys for the positive and negative sides. Both keys default
 * to Digital.None, so a caller can pass only the analog input. GetAxis returns 0.0f on every call.
 */
using UnityEngine;

namespace Project.Common
{
    /// <summary>
    /// Switch用操作軸クラス
    /// </summary>
    public sealed class SwitchAxis : BaseAxis
    {

        /// <summary>入力情報</summary>
        private SwitchInputController input;

        /// <summary>アナログ割当</summary>
        private SwitchInputController.Analog analog;
        /// <summary>縦判定か</summary>
        private bool isVertical;


        /// <summary>疑似的なデジタル入力適用キー</summary>
        private SwitchInputController.Digital positiveKeyCode;
        /// <summary>疑似的なデジタル入力適用キー</summary>
        private SwitchInputController.Digital negativeKeyCode;
        
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="input">入力情報</param>
        /// <param name="analog">アナログキー</param>
        /// <param name="isVertical">縦軸かどうか</param>
        /// <param name="positiveKeyCode">デジタルキー</param>
        /// <param name="negativeKeyCode">デジタルキー</param>
        public SwitchAxis(SwitchInputController input,
                    SwitchInputController.Analog analog,
                    bool isVertical,
                    SwitchInputController.Digital positiveKeyCode = SwitchInputController.Digital.None,
                    SwitchInputController.Digital negativeKeyCode = SwitchInputController.Digital.None)
        {
            this.input = input;
            this.analog = analog;
            this.isVertical = isVertical;
            this.positiveKeyCode = positiveKeyCode;
            this.negativeKeyCode = negativeKeyCode;
        }

        /// <summary>
        /// 軸情報の取得
        /// </summary>
        /// <returns>取得値</returns>
        public override float GetAxis()
        {
            return 0.0f;
        }
    }
}
