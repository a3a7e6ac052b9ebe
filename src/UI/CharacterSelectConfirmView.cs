/*
 * A yes/no confirmation dialog over a looping button group. Setup numbers the buttons by list
 * position, routes presses to onPositive or onNegative by that number, plays a cursor sound on
 * every selection change, and fills the message and button labels. OnOpen resets the selection to
 * Negative, MoveCursor steps it left or right, and SelectMenu reads it back as a Menu value.
 */
using System;
using Framework;
using Project.Common;
using Project.Db;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Project.UI
{
    /// <summary>
    /// キャラ選択画面 確認コメント
    /// </summary>
    public sealed class CharacterSelectConfirmView : BaseAnimationView<int>
    {
        [SerializeField]
        private LoopSelectableButtonGroup buttonGroup;

        [SerializeField]
        private Text messageText;

        [SerializeField]
        private Text negativeButtonText;

        [SerializeField]
        private Text positiveButtonText;

        // 選択肢
        public enum Menu
        {
            Positive,
            Negative,
        }

        /// <summary>
        /// The cast relies on Setup having given the buttons IDs that match the enum values.
        /// </summary>
        public Menu SelectMenu => (Menu)buttonGroup.SelectedButtonID;

        // 選択した時のリスナー
        private Action onNegative = null;
        private Action onPositive = null;

        public override void Setup()
        {
            buttonGroup.Setup();

            for (int i = 0; i < buttonGroup.ButtonList.Count; i++)
            {
                // Each ID equals the button's list position, so the first button acts as Positive
                // (0) and the second as Negative (1).
                buttonGroup.ButtonList[i].id = i;
            }

            // ボタンを押したイベントを登録する
            buttonGroup.OnPressedButton(id =>
            {
                // A button ID beyond the two enum values matches neither case, and pressing it
                // does nothing.
                switch ((Menu)id)
                {
                    case Menu.Positive:
                        onPositive?.Invoke();
                        break;
                    case Menu.Negative:
                        onNegative?.Invoke();
                        break;
                }
            });

            // ボタン選択を変更した時に再生するサウンドを登録する
            buttonGroup.OnSelectedButton(id =>
            {
                // The same sound plays for every selection change; the selected ID is not used.
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMove1));
            });

            TextManager.I.AttachText(messageText, DataManager.I.MasterCharacterSelectText.Get(MasterCharacterSelectTextConst.ROW.CharacterSelectConfirm), TextManager.FontType.Common);
            TextManager.I.AttachText(positiveButtonText, DataManager.I.MasterCommonText.Get(MasterCommonTextConst.ROW.Yes), TextManager.FontType.Common);
            TextManager.I.AttachText(negativeButtonText, DataManager.I.MasterCommonText.Get(MasterCommonTextConst.ROW.No), TextManager.FontType.Common);
        }

        // ViewがOpenした時のイベント
        protected override void OnOpen()
        {
            base.OnOpen();

            // The dialog opens with Negative selected, so No is the default.
            buttonGroup.ChangeSelectState((int)Menu.Negative);
        }

        // カーソルの移動
        public void MoveCursor(bool isLeft)
        {
            // Exactly one of the two flags is true, so each call asks for a move in a single
            // direction.
            buttonGroup.UpdateCursor(isLeft, !isLeft);
        }

        // Noボタンを押した時のリスナーを登録する
        public void OnNegative(Action action)
        {
            onNegative = action;
        }

        // Yesボタンを押した時のリスナーを登録する
        public void OnPositive(Action action)
        {
            onPositive = action;
        }
    }
}
