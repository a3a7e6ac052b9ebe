/*
 * Lists the story entries of one character as buttons in a looping button group, with the
 * character's shadow image and name plate above them. ApplyParam takes a character id and a story
 * id to preselect. It reuses a pool of buttons that only grows, hides the surplus, and labels each
 * entry with its title or a common text, depending on unlock state. Pressed buttons are forwarded
 * to OnSelectedButton by story id, and cursor moves go through the group and then scroll the
 * selection into view.
 */
using System;
using System.Collections;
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
    /// エピローグ画面のストーリービュー
    /// </summary>
    public sealed class ExtraStoryView : BaseAnimationView<(int, int)>
    {
        /// <summary>
        /// キャラクター
        /// </summary>
        [SerializeField] private ShadowCharacter character;

        /// <summary>
        /// 名前プレートGameObject
        /// </summary>
        [SerializeField] private GameObject namePlateObj;

        /// <summary>
        /// キャラクター名Text
        /// </summary>
        [SerializeField] private Text nameText;
        
        /// <summary>
        /// ゲームオブジェクトボタングループ
        /// </summary>
        [SerializeField] private LoopSelectableButtonGroup buttonGroup;

        /// <summary>
        /// ボタンプレハブ
        /// </summary>
        [SerializeField] private ExtraItemButton buttonPrefab;

        /// <summary>
        /// リストボタン
        /// </summary>
        private List<ExtraItemButton> buttonList = new List<ExtraItemButton>();

        /// <summary>
        /// フォーカススクロール
        /// </summary>
        [SerializeField] protected SelectContentFocusScroll focusScroll;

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
            buttonPrefab.gameObject.SetActive(false);
        }

        public override void Setup()
        {
            buttonGroup.OnSelectedButton(id =>
            {
                // カーソルを移動する
                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMove1));
            });

            buttonGroup.OnPressedButton(id =>
            {
                // 選択した時
                onSelectedButton?.Invoke(id);
            });
        }

        public override void ApplyParam((int, int) param)
        {
            var masterCharacter = SingletonMonoBehaviour<DataManager>.I.MasterCharacter.Get(param.Item1);
            if (masterCharacter == null)
            {
                // An unknown character id falls back to 0 and masterCharacter stays null; the name
                // plate is only filled for ids above 0, so it is never read.
                param.Item1 = 0;
            }

            character.ApplyParam(param.Item1);

            var storyDataList = SingletonMonoBehaviour<DataManager>.I.MasterExtraStory.GetFromCharacterID(param.Item1);

            // Buttons are created but never destroyed: going from a character with 5 stories to
            // one with 3 keeps 5 buttons and hides the last 2.
            int count = storyDataList.Count - buttonList.Count;
            if (0 < count)
            {
                for (int i = 0; i < count; i++)
                {
                    var buttonGo = GameObject.Instantiate(buttonPrefab.gameObject, buttonPrefab.transform.parent);
                    buttonList.Add(buttonGo.GetComponent<ExtraItemButton>());
                }
            }

            for (int i = 0; i < buttonList.Count; i++)
            {
                var button = buttonList[i];

                if (storyDataList.Count <= i)
                {
                    button.gameObject.SetActive(false);
                    // Surplus buttons are also taken out of the group, so it holds only the
                    // visible entries.
                    buttonGroup.RemoveButton(button);
                    continue;
                }

                var   data        = storyDataList[i];
                button.id = data.ID;
                // The icon is shown for entries whose PunishmentID is above 0.
                button.SetActiveIcon(data.PunishmentID > 0);

                buttonGroup.AddButton(button);
                button.gameObject.SetActive(true);

                // An entry shows its own title when its ADV has been read, or when it is a
                // staff-roll entry and every character is cleared; otherwise it shows a common
                // text row.
                if ((data.IsStaffRoll && SingletonMonoBehaviour<DataManager>.I.Cache.System.IsClearAllCharacter) ||
                    SingletonMonoBehaviour<DataManager>.I.Cache.System.Extra.IsReadAdv(data.AdvID))
                {
                    button.ApplyTextID(data.TextID);
                }
                else
                {
                    button.ApplyTextID(SingletonMonoBehaviour<DataManager>.I.MasterCommonText.Get(MasterCommonTextConst.ROW.Unlcok));
                }
            }

            namePlateObj.SetActive(param.Item1 > 0);
            if (param.Item1 > 0)
            {
                SingletonMonoBehaviour<TextManager>.I.AttachText(nameText, masterCharacter.NameTextID, TextManager.FontType.Common);
            }

            // A story id above 0 preselects that entry; otherwise the first button in the group
            // list is selected.
            if (param.Item2 > 0)
            {
                buttonGroup.ChangeSelectState(param.Item2);
            }
            else
            {
                buttonGroup.ChangeSelectState(buttonGroup.ButtonList[0].id);
            }

            StartCoroutine(ProcFirstFocus());
        }

        public void MoveCursor(bool isUp)
        {
            // Passing isUp and its negation requests exactly one direction per call.
            buttonGroup.UpdateCursor(isUp, !isUp);
            
            // 選択してるボタンへフォーカス
            var button = buttonGroup.SelectedButton;
            focusScroll.Focus((button.transform as RectTransform),0.25f);
        }
        
        private IEnumerator ProcFirstFocus()
        {
            // Waits one frame, so the focus is computed after the freshly activated buttons have
            // been through a frame, then jumps there with no animation.
            yield return null;

            // 選択してるボタンへフォーカス
            var button = buttonGroup.SelectedButton;
            focusScroll.Focus((button.transform as RectTransform),0f);
        }

        public void OnSelectedButton(Action<int> action)
        {
            onSelectedButton = action;
        }
    }
}
