/*
 * Builds a grid of sound-test buttons, one per master extra-sound row, and keeps a grid cursor, a
 * selectable button group and a focus scroll in step. Keyboard moves go through the cursor and
 * then UpdateButton. UpdateButton selects the group button at the cursor index and scrolls to it.
 * Pointer selection goes the other way: the group's selection callback writes the matching index
 * back into the cursor. A press is forwarded to the OnSelectedButton listener with the button id,
 * and the Apply*Bgm methods only switch play and pause icons.
 */
using System;
using System.Collections.Generic;
using Framework;
using Project.Common;
using Project.Component;
using Project.Db;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
    /// <summary>
    /// エピローグ画面のサウンドビュー
    /// </summary>
    public sealed class ExtraSoundView : BaseAnimationView<int>
    {
        /// <summary>
        /// カーソル
        /// </summary>
        [SerializeField] private GridMoveableCursor cursor;

        /// <summary>
        /// ゲームオブジェクトボタングループ
        /// </summary>
        [SerializeField] private SelectableButtonGroup buttonGroup;

        /// <summary>
        /// ボタンプレハブ
        /// </summary>
        [SerializeField] private ExtraSoundItemButton buttonPrefab;
        
        /// <summary>
        /// フォーカススクロール
        /// </summary>
        [SerializeField] protected SelectContentFocusScroll focusScroll;
        
        /// <summary>
        /// リストボタン
        /// </summary>
        private List<ExtraSoundItemButton> buttonList = new List<ExtraSoundItemButton>();
        
        /// <summary>
        /// 戻るボタン
        /// </summary>
        [SerializeField] private Button backButton;

        /// <summary>
        /// ボタンが押された時
        /// </summary>
        private Action<int> onSelectedButton;

        /// <summary>
        /// 選択しているボタンID
        /// </summary>
        public int SelectButtonID => buttonGroup.SelectedButtonID;

        protected override void OnInit()
        {
            // The prefab stays in the scene as a hidden template, and clones are made next to it
            // under the same parent.
            buttonPrefab.gameObject.SetActive(false);
        }

        public override void Setup()
        {
            var extraData = SingletonMonoBehaviour<DataManager>.I.Cache.System.Extra;
            var soundList = SingletonMonoBehaviour<DataManager>.I.MasterExtraSound.GetAll();
            foreach (var data in soundList)
            {
                var button = UnityEngine.Object.Instantiate(buttonPrefab, buttonPrefab.transform.parent);
                button.id = data.ID;

                // テキストを適用する
                if (extraData.IsPlayedBgm(data.BgmID))
                {
                    button.ApplyTextID(data.TextID);
                }
                else
                {
                    button.ApplyTextID(SingletonMonoBehaviour<DataManager>.I.MasterCommonText.Get(MasterCommonTextConst.ROW.Unlcok));
                }

                // アイコンを適用する
                button.SetActivePauseIcon(false);
                button.SetActivePlayIcon(false);

                // Buttons go into buttonList and into the group in the same master-data order.
                buttonList.Add(button);
                button.gameObject.SetActive(true);

                buttonGroup.AddButton(button);
            }

            buttonGroup.OnPressedButton(id =>
            {
                // 選択した時
                onSelectedButton?.Invoke(id);
            });

            buttonGroup.OnSelectedButton(id =>
            {
                // カーソルを移動する
                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMove1));
                // Syncs the cursor with a selection made outside it, such as by pointer, by
                // finding the button's position in the group list.
                int idx = buttonGroup.ButtonList.FindIndex(x => x.id == id);
                cursor.CurrentIdx = idx;
            });

            // カーソルを適用する
            cursor.Setup(buttonList.Count);
            
            // ボタンを更新する
            UpdateButton();
        }

        /// <summary>
        /// 停止ボタンを適用する
        /// </summary>
        public void ApplyStopBgm()
        {
            foreach (var button in buttonList)
            {
                button.SetActivePauseIcon(false);
                button.SetActivePlayIcon(false);
            }
        }
        
        /// <summary>
        /// 再生ボタンを適用する
        /// </summary>
        public void ApplyPlayBgm(int id)
        {
            // Only the button whose id matches shows the play icon, and every pause icon is
            // cleared; an id with no button leaves all icons off.
            foreach (var button in buttonList)
            {
                button.SetActivePauseIcon(false);
                button.SetActivePlayIcon(button.id == id);
            }
        }
        
        /// <summary>
        /// 一時停止ボタンを適用する
        /// </summary>
        public void ApplyPauseBgm(int id)
        {
            foreach (var button in buttonList)
            {
                button.SetActivePauseIcon(button.id == id);
                button.SetActivePlayIcon(false);
            }
        }

        public void MoveHorizontalCursor(bool isRight)
        {
            // The sound and the selection refresh happen only when MoveHorizontal returns true;
            // otherwise nothing changes.
            if (cursor.MoveHorizontal(isRight))
            {
                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMove1));
                
                UpdateButton();
            }
        }

        public void MoveVerticalCursor(bool isUp)
        {
            if (cursor.MoveVertical(isUp))
            {
                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMove1));
                UpdateButton();
            }
        }
        
        /// <summary>
        /// The cursor index picks the group button by position, and the scroll then eases to that
        /// button over 0.25 seconds.
        /// </summary>
        private void UpdateButton()
        {
            // ボタンの選択状態を更新
            buttonGroup.ChangeSelectState(buttonGroup.ButtonList[cursor.CurrentIdx].id);
            
            // 選択してるボタンへフォーカス
            var button = buttonGroup.SelectedButton;
            focusScroll.Focus((button.transform as RectTransform),0.25f);
        }

        /// <summary>
        /// Replaces any earlier handler, unlike OnClickBackButton, which appends one more listener
        /// per call.
        /// </summary>
        public void OnSelectedButton(Action<int> action)
        {
            onSelectedButton = action;
        }
        
        public void OnClickBackButton(Action action)
        {
            backButton.onClick.AddListener(() => action?.Invoke());
        }
    }
}
