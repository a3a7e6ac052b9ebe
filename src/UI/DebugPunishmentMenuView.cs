/*
 * Debug menu with two items. Setup numbers the buttons by position and forwards presses as Menu
 * values to the callback set by OnClickMenu, and opening resets the cursor to the first item.
 */
using System;
using Framework;
using Project.Common;
using Project.Db;
using UnityEngine;

namespace Project.UI
{
    /// <summary>
    /// デバッグメニュー
    /// </summary>
    public sealed class DebugPunishmentMenuView : BaseAnimationView<int>
    {
        /// <summary>
        /// メニュー定義
        /// </summary>
        public enum Menu
        {
            MaxTurn, // おしり叩き機能終了する
            AdvanceNextPhase,//次のフェーズ進む
        }

        public Menu SelectMenu => (Menu) buttonGroup.SelectedButtonID;

        [SerializeField] private LoopSelectableButtonGroup buttonGroup;
        
        private Action<Menu> onClickMenu;

        public override void Setup()
        {
            buttonGroup.Setup();

            //ボタンごとに index を設定
            for (int i = 0; i < buttonGroup.ButtonList.Count; i++)
            {
                // Each position becomes the ID, so the first button maps to MaxTurn and the second
                // to AdvanceNextPhase.
                buttonGroup.ButtonList[i].id = i;
            }
            
            buttonGroup.OnPressedButton((id) =>
            {
                // Nothing happens when no callback is registered.
                onClickMenu?.Invoke((Menu) id);
            });
        }

        protected override void OnOpen()
        {
            base.OnOpen();

            buttonGroup.ChangeSelectState(0);
        }

        /// <summary>
        /// カーソルを移動します.
        /// </summary>
        /// <param name="isUp"></param>
        public void MoveCursor(bool isUp)
        {
            // isUp goes first and its inverse second, so the two flags are always opposite.
            buttonGroup.UpdateCursor(isUp, !isUp);
        }

        /// <summary>
        /// メニューが選択された際のイベントを登録します.
        /// </summary>
        /// <param name="action"></param>
        public void OnClickMenu(Action<Menu> action)
        {
            onClickMenu = action;
        }
    }
}
