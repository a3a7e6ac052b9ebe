/*
 * One-button dialog. ApplyDialogID fills the message, the first button label and the window
 * position from a master dialog row, and Start wires the button group so that any press runs the
 * callback set by OnPositive.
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

    public class SingleButtonDialog : BaseDialog
    {
        [SerializeField]
        private LoopSelectableButtonGroup buttonGroup = default;
        [SerializeField]
        private Transform windowRoot = default;

        /// <summary>
        /// Null until OnPositive is called, and pressing does nothing until then.
        /// </summary>
        private Action onPositive;

        public override void ApplyDialogID(MasterDialogConst.ROW id)
        {
            var param = DataManager.I.MasterDialog.Get(id);
            TextManager.I.AttachText(messageText, param.MessageTextID, TextManager.FontType.Common);
            windowRoot.localPosition = new Vector3(param.PosX, param.PosY);
            TextManager.I.AttachText(buttonTextList[0], param.Button1TextID, true, TextManager.FontType.Common);
        }

        private void Start()
        {
            buttonGroup.Setup();
            for (int i = 0; i < buttonGroup.ButtonList.Count; i++)
            {
                buttonGroup.ButtonList[i].id = i;
            }

            // The pressed ID is ignored, so every button in the group acts as the positive one.
            buttonGroup.OnPressedButton((id) =>
            {
                onPositive?.Invoke();
            });

            buttonGroup.ChangeSelectState(0);
        }

        private void Update()
        {
            if (!interactable)
            {
                return;
            }

            // Enter and Cancel both press the selected button, so either one confirms; this dialog
            // has no cursor movement.
            if (InputManager.I.GetButtonDown(InputManager.Key.Enter) || InputManager.I.GetButtonDown(InputManager.Key.Cancel))
            {
                buttonGroup.PressSelectButton();
            }
        }

        public void OnPositive(Action action)
        {
            onPositive = action;
        }
    }
}
