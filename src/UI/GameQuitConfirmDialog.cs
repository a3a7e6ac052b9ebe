/*
 * Two-button quit confirmation dialog. ApplyDialogID fills the message, the button labels and the
 * window position from a master dialog row, and makes the positive choice quit the application.
 * Start numbers the buttons by index so that a pressed ID maps onto Menu. Update turns left/right,
 * Enter and Cancel input into cursor moves or choices.
 */
namespace Project.UI
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;
    using Framework;
    using Project.Data;
    using Project.Common;
    using Project.Db;

    public sealed class GameQuitConfirmDialog : BaseDialog
    {
        /// <summary>メニュー</summary>
        public enum Menu
        {
            Positive,
            Negative,
        }

        [SerializeField]
        private LoopSelectableButtonGroup buttonGroup = default;
        [SerializeField]
        private Transform windowRoot = default;

        /// <summary>
        /// Set only through OnNegative; with none set, both Negative and Cancel do nothing.
        /// </summary>
        private Action onNegative;
        private Action onPositive;

        /// <summary>
        /// The footer guide shows left/right selection and decision, matching the input that Update
        /// handles.
        /// </summary>
        protected override MasterGuideFooterConst.ROW GuideID => MasterGuideFooterConst.ROW.SelectLeftRightAndDecision;

        public override void ApplyDialogID(MasterDialogConst.ROW id)
        {
            var param = DataManager.I.MasterDialog.Get(id);
            TextManager.I.AttachText(messageText, param.MessageTextID, TextManager.FontType.Common);
            // PosX and PosY place the window root locally, with z left at 0.
            windowRoot.localPosition = new Vector3(param.PosX, param.PosY);
            TextManager.I.AttachText(buttonTextList[0], param.Button1TextID, true, TextManager.FontType.Common);
            TextManager.I.AttachText(buttonTextList[1], param.Button2TextID, true, TextManager.FontType.Common);

            // This replaces any earlier OnPositive callback, and an OnPositive call made after
            // ApplyDialogID replaces the quit action in turn.
            onPositive = () =>
            {
                Application.Quit();
            };
        }

        private void Start()
        {
            buttonGroup.Setup();
            // Button IDs follow list order, so button 0 reports Positive and button 1 reports
            // Negative.
            for (int i = 0; i < buttonGroup.ButtonList.Count; i++)
            {
                buttonGroup.ButtonList[i].id = i;
            }

            buttonGroup.OnPressedButton((id) =>
            {
                switch ((Menu)id)
                {
                    case Menu.Positive:
                        {
                            onPositive?.Invoke();
                        }
                        break;
                    case Menu.Negative:
                        {
                            onNegative?.Invoke();
                        }
                        break;
                }
            });

            OpenGuideView();
            // The cursor starts on Negative, the choice that keeps the game running.
            buttonGroup.ChangeSelectState((int)Menu.Negative);
        }

        private void Update()
        {
            if (!interactable)
            {
                return;
            }

            // Enter and Cancel are read only in frames where UpdateCursor returns false; Cancel
            // calls onNegative directly without pressing the Negative button.
            bool isLeft = InputManager.I.GetButtonDown(InputManager.Key.CursorLeft);
            bool isRight = InputManager.I.GetButtonDown(InputManager.Key.CursorRight);
            if (!buttonGroup.UpdateCursor(isLeft, isRight))
            {
                if (InputManager.I.GetButtonDown(InputManager.Key.Enter))
                {
                    buttonGroup.PressSelectButton();
                }
                else
                {
                    if (InputManager.I.GetButtonDown(InputManager.Key.Cancel))
                    {
                        onNegative?.Invoke();
                    }
                }
            }
        }

        public void OnNegative(Action action)
        {
            onNegative = action;
        }
        public void OnPositive(Action action)
        {
            onPositive = action;
        }
    }
}
