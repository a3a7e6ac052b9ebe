/*
 * A two-button confirmation dialog with a speech balloon. ApplyDialogID fills it from one master
 * dialog row: the message, which balloon shape shows, the window position and both button labels.
 * Start wires the button group and picks the initially selected button. Update then maps
 * left/right to cursor moves, Enter to a press and Cancel to the negative action. AttachContent
 * can borrow an external Transform for the dialog's lifetime, and OnClosed returns it to its old
 * parent before the base class destroys the dialog.
 */
using Framework;
using Project.Common;
using Project.Data;
using Project.Db;
using Project.Utility;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
    /// <summary>
    /// 吹き出しありダブルボタンダイアログ
    /// </summary>
    public sealed class BalloonDoubleButtonDialog : BaseDialog
    {
        /// <summary>
        /// These values double as button indices, because Start sets each button's id to its list
        /// position: button 0 fires Positive and button 1 fires Negative.
        /// </summary>
        public enum Menu
        {
            Positive,
            Negative,
        }

        [SerializeField]
        private LoopSelectableButtonGroup buttonGroup = default;
        [SerializeField]
        private Transform contentRoot = default;
        [SerializeField]
        private Transform windowRoot = default;

        [SerializeField]
        private GameObject centerBalloon = default;
        [SerializeField]
        private GameObject downBalloon = default;
        [SerializeField]
        private GameObject leftBalloon = default;
        [SerializeField]
        private GameObject upLeftBalloon = default;

        private Transform content;
        private Transform contentParent;
        
        private Action onNegative;
        private Action onPositive;

        /// <summary>
        /// Read once in Start, so Init has an effect only if it is called before Start runs;
        /// without it the Negative button starts selected.
        /// </summary>
        private Menu initMenu = Menu.Negative;

        protected override MasterGuideFooterConst.ROW GuideID => MasterGuideFooterConst.ROW.SelectLeftRightAndDecision;

        public void Init(Menu menu)
        {
            initMenu = menu;
        }

        /// <summary>
        /// Button1TextID goes to the Negative slot (index 1) and Button2TextID to the Positive slot
        /// (index 0), so the first label in the data sits on the second button.
        /// </summary>
        public override void ApplyDialogID(MasterDialogConst.ROW id)
        {
            var data = SingletonMonoBehaviour<DataManager>.I.MasterDialog.Get(id);

            SingletonMonoBehaviour<TextManager>.I.AttachText(messageText, data.MessageTextID, TextManager.FontType.Common);
            ApplyBalloon(data.BalloonType);

            // 吹き出しの位置

            windowRoot.localPosition = new Vector3(data.PosX, data.PosY, 0);

            // ボタンテキスト

            SingletonMonoBehaviour<TextManager>.I.AttachText(buttonTextList[(int)Menu.Negative], data.Button1TextID, true, TextManager.FontType.Common);
            SingletonMonoBehaviour<TextManager>.I.AttachText(buttonTextList[(int)Menu.Positive], data.Button2TextID, true, TextManager.FontType.Common);
        }

        /// <summary>
        /// The current parent is kept so that OnClosed can move the content back. Otherwise the
        /// content would be destroyed with this GameObject when the base class finishes closing.
        /// </summary>
        public void AttachContent(Transform contentTransform)
        {
            contentParent = contentTransform.parent;
            content = contentTransform;

            contentTransform.SetParent(contentRoot);
        }

        private void ApplyBalloon(MasterDialog.BalloonType type)
        {
            // Each of the four listed types shows exactly one balloon, and None maps to the
            // centered one; any other value leaves all four hidden.
            centerBalloon.SetActive(type == MasterDialog.BalloonType.None);
            downBalloon.SetActive(type == MasterDialog.BalloonType.Down);
            leftBalloon.SetActive(type == MasterDialog.BalloonType.Left);
            upLeftBalloon.SetActive(type == MasterDialog.BalloonType.UpLeft);
        }

        private void Start()
        {
            buttonGroup.Setup();
            for (int i = 0; i < buttonGroup.ButtonList.Count; ++i)
            {
                buttonGroup.ButtonList[i].id = i;
            }

            // Selection changes only play the cursor sound; actions run on press.
            buttonGroup.OnSelectedButton((id) =>
            {
                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMove1));
            });
            buttonGroup.OnPressedButton((id) =>
            {
                // The id is cast straight to Menu, which relies on the ids assigned by list
                // position above.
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

            OpenGuideView();

            // This runs after the button callbacks are registered, so a selection sound from this
            // call goes through the handler just set.
            buttonGroup.ChangeSelectState((int)initMenu);
        }

        private void Update()
        {
            // The flag stays false until the base class's open finish and again from Close onward,
            // so the dialog ignores keys while it animates.
            if (!interactable)
            {
                return;
            }

            var isLeft = SingletonMonoBehaviour<InputManager>.I.GetButtonDown(InputManager.Key.CursorLeft);
            var isRight = SingletonMonoBehaviour<InputManager>.I.GetButtonDown(InputManager.Key.CursorRight);

            // Enter and Cancel are checked only when UpdateCursor returns false for this frame.
            if (!buttonGroup.UpdateCursor(isLeft, isRight))
            {
                if (SingletonMonoBehaviour<InputManager>.I.GetButtonDown(InputManager.Key.Enter))
                {
                    buttonGroup.PressSelectButton();
                }
                else if (SingletonMonoBehaviour<InputManager>.I.GetButtonDown(InputManager.Key.Cancel))
                {
                    // Cancel calls the negative action directly rather than pressing a button, so
                    // it works whichever button is selected.
                    onNegative?.Invoke();
                }
            }
        }

        protected override void OnClosed()
        {
            // If AttachContent was never called there is nothing to hand back.
            if (content == null)
            {
                return;
            }

            content.SetParent(contentParent);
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
