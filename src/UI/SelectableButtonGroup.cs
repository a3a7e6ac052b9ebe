/*
 * Groups SelectableButtons and tracks which one is selected by list index, while matching buttons
 * by their id field. Setup (for the inspector list) or AddButton (for added buttons) wires each
 * button so a hover or press first makes it the selected button through ChangeSelectState and then
 * forwards its id to the group's own callback. Init only gives the first button its selected look.
 * The group callbacks are single-slot and read at call time, so they can be registered before or
 * after Setup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Framework;

namespace Project.UI
{
    /// <summary>
    /// 選択可能なボタンのグループ
    /// </summary>
    public class SelectableButtonGroup : MonoBehaviour
    {
        /// <summary>
        /// 選択されているボタン
        /// </summary>
        public SelectableButton SelectedButton
        {
            get
            {
                // currentIdx is -1 after ChangeSelectState finds no matching id, and can be past
                // the end after Clear; both give null.
                if(currentIdx < 0 || buttonList.Count <= currentIdx)
                {
                    return null;
                }
                return buttonList[currentIdx];
            }
        }

        /// <summary>
        /// 選択されているボタンのID
        /// </summary>
        public int SelectedButtonID
        {
            get
            {
                var obj = SelectedButton;
                if(obj == null)
                {
                    // -1 means nothing is selected.
                    return -1;
                }
                return obj.id;
            }
        }


        // リストを返す
        public List<SelectableButton> ButtonList
        {
            // Returns the list itself, not a copy; buttons added through it directly are not wired
            // to the group's callbacks.
            get { return buttonList; }
        }

        
        /// <summary>
        /// 選択可能状態のセット
        /// </summary>
        public bool Selectable
        {
            set
            {
                // Only buttons in the list at this moment are changed; buttons added later keep
                // their own flag.
                foreach (var button in buttonList)
                {
                    button.selectable = value;
                }
            }
        }

        /// <summary>
        /// ボタンの一覧
        /// </summary>
        [SerializeField]
        protected List<SelectableButton> buttonList = null;

        /// <summary>
        /// 現在のボタンのインデックス
        /// </summary>
        protected int currentIdx = 0;

        /// <summary>
        /// 選択した時のコールバック
        /// </summary>
        private Action<int> onSelected;

        /// <summary>
        /// プレスした時のコールバック
        /// </summary>
        private Action<int> onPressed;

        /// <summary>
        /// 初期化処理
        /// </summary>
        public void Init()
        {
            // Does not touch currentIdx or fire callbacks; an empty list is a no-op.
            if(0 < buttonList.Count)
            {
                buttonList[0].SetSelectState(true);
            }
        }

        /// <summary>
        /// セットアップ
        /// </summary>
        public void Setup()
        {
            // ここで全ボタンに処理を登録
            foreach (var button in buttonList)
            {
                button.OnSelectedButton
                (
                    (go) =>
                    {
                        // The id is read from the button when the event fires, so later id changes
                        // are respected.
                        var selectableButton = go.GetComponent<SelectableButton>();
                        // Selection is updated before forwarding, so the group callback already
                        // sees the new SelectedButton.
                        ChangeSelectState(selectableButton.id);
                        onSelected?.Invoke(selectableButton.id);
                    }
                );

                button.OnPressedButton
                (
                    (go) =>
                    {
                        var selectableButton = go.GetComponent<SelectableButton>();
                        ChangeSelectState(selectableButton.id);
                        onPressed?.Invoke(selectableButton.id);
                    }
                );
            }
        }

        /// <summary>
        /// クリアする
        /// </summary>
        public void Clear()
        {
            ButtonList.Clear();
        }

        /// <summary>
        /// ボタンを追加する
        /// </summary>
        /// <param name="button"></param>
        public void AddButton(SelectableButton button)
        {
            // Adding the same button twice is ignored, so it is neither wired nor listed a second
            // time.
            if(ButtonList.Contains(button))
            {
                return;
            }

            button.OnSelectedButton
            (
                (go) =>
                {
                    var selectableButton = go.GetComponent<SelectableButton>();
                    ChangeSelectState(selectableButton.id);
                    onSelected?.Invoke(selectableButton.id);
                }
            );

            button.OnPressedButton
            (
                (go) =>
                {
                    var selectableButton = go.GetComponent<SelectableButton>();
                    ChangeSelectState(selectableButton.id);
                    onPressed?.Invoke(selectableButton.id);
                }
            );
            // The button is wired before it is listed, the same way Setup wires the inspector
            // list.
            ButtonList.Add(button);
        }

        public void RemoveButton(SelectableButton button)
        {
            if(ButtonList.Contains(button) == false)
            {
                return;
            }
            ButtonList.Remove(button);
        }

        /// <summary>
        /// 選択状態を変えます.
        /// </summary>
        /// <param name="id">変える相手のID</param>
        public void ChangeSelectState(int id)
        {
            // With ids 10, 20 and 30, id 20 gives currentIdx 1 and deselects the first and third
            // buttons; an absent id leaves currentIdx -1 and every button deselected. With
            // duplicate ids each match is selected and the last one's index is kept.
            currentIdx = -1;

            for (int i = 0; i < buttonList.Count; i++)
            {
                var selectableButton = buttonList[i];
                if (selectableButton.id == id)
                {
                    currentIdx = i;
                    selectableButton.SetSelectState(true);
                }
                else
                {
                    selectableButton.SetSelectState(false);
                }
            }
        }

        /// <summary>
        /// 現在選択しているボタンをプレスする.
        /// </summary>
        public void PressSelectButton()
        {
            // Goes through Press, so the selectable and interactable checks and the group's press
            // callback all apply.
            buttonList[currentIdx].Press();
        }

        /// <summary>
        /// 指定したボタンをプレスする.
        /// </summary>
        /// <param name="id">プレスする相手のID</param>
        public void PressButton(int id)
        {
            // Finds the first button with this id; an unknown id does nothing.
            var button = buttonList.Find((x) => { return x.id == id; });
            if(button != null)
            {
                button.Press();
            }
        }

        /// <summary>
        /// ボタンを選択した時に呼ばれるコールバックの登録
        /// </summary>
        /// <param name="action"></param>
        public void OnSelectedButton(Action<int> action)
        {
            // Replaces any earlier group callback.
            onSelected = action;
        }

        /// <summary>
        /// ボタンをプレスした時に呼ばれるコールバックの登録
        /// </summary>
        /// <param name="action"></param>
        public void OnPressedButton(Action<int> action)
        {
            onPressed = action;
        }
    }
}
