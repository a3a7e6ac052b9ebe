/*
 * Button over SwitchInputController that holds a list of Digital keys, an optional
 * SwitchTriggerButton and a repeat flag. Update advances the trigger first. It then keeps
 * inputFrameCount as the number of consecutive Update calls in which GetKey reported the button
 * held. The three key queries return false on every call.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Project.Common
{
    /// <summary>
    /// Switch用入力ボタンクラス
    /// 複数対応
    /// </summary>
    public sealed class SwitchButton : BaseButton
    {
        /// <summary>リピート判定するフレーム間隔</summary>
        const int RepeatIntervalFrameCount = 30;

        /// <summary>入力コントローラ</summary>
        SwitchInputController input;
        /// <summary>入力キーの情報</summary>
        List<SwitchInputController.Digital> controllerKeyCodeList = null;

        /// <summary>トリガー情報</summary>
        SwitchTriggerButton trigger = null;

        /// <summary>リピートするかどうか</summary>
        bool isRepeat = false;
        /// <summary>リピート含めた処理が走った場合のフレームカウンタ</summary>
        int inputFrameCount = 0;    

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="input">入力コントローラ情報</param>
        /// <param name="controllerList">ボタンの情報</param>
        /// <param name="isRepeat">リピートするかどうか</param>
        /// <param name="trigger">トリガー情報</param>
        public SwitchButton(SwitchInputController input, List<SwitchInputController.Digital> controllerList, bool isRepeat = false, SwitchTriggerButton trigger = null)
        {
            this.input = input;
            // The list is stored by reference, not copied, so later changes the caller makes to it
            // are seen here.
            this.controllerKeyCodeList = controllerList;
            this.isRepeat = isRepeat;
        
            this.trigger = trigger;
        }

        /// <summary>
        /// 更新
        /// </summary>
        public override void Update()
        {
            // The trigger is optional; a null trigger is skipped rather than updated.
            if (this.trigger != null) this.trigger.Update();

            // This counts held frames. For example, three Update calls with the key held give 3,
            // and one call with it up resets the count to 0.
            if (this.GetKey()) ++this.inputFrameCount;
            else this.inputFrameCount = 0;
        }

        /// <summary>
        /// キーの判定
        /// </summary> 
        /// <returns>押下判定</returns>
        public override bool GetKey()
        {
            return false;
        }
        /// <summary>
        /// 押下タイミング判定
        /// </summary> 
        /// <returns>押下判定</returns>
        public override bool GetKeyDown()
        {
            return false;
        }
        /// <summary>
        /// 離したタイミングの判定
        /// </summary> 
        /// <returns>押下判定</returns>
        public override bool GetKeyUp()
        {
            return false;
        }
    }
}
