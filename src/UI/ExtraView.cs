/*
 * Top menu of the extra screen, with a title text and a looping button group whose button ids are
 * their list positions, read back as Menu values. OnInit numbers the buttons and selects the
 * first, and ApplyParam restores a given selection. Setup localizes the title, prepares the group
 * and routes a press to the OnSelectedMenu listener.
 */
using System;
using Framework;
using Project.Common;
using Project.Db;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
    /// <summary>
    /// エピローグ画面のビュー
    /// </summary>
    public sealed class ExtraView : BaseAnimationView<int>
    {
        /// <summary>
        /// Values follow button order: the button at position i in the group list maps to Menu
        /// value i, so Profile must be the first button and Sound the sixth.
        /// </summary>
        public enum Menu
        {
            Profile,
            Story,
            Album,
            Voice,
            UnitCard,
            Sound,
        }

        /// <summary>
        /// エピローグのタイトル
        /// </summary>
        [SerializeField] private Text extraTitleText;

        /// <summary>
        /// ゲームオブジェクトボタングループ
        /// </summary>
        [SerializeField] private LoopSelectableButtonGroup buttonGroup;

        /// <summary>
        /// 戻るボタン
        /// </summary>
        [SerializeField] private Button backButton;

        /// <summary>
        /// メニューを選択した時
        /// </summary>
        private Action<Menu> onSelectedMenu;

        /// <summary>
        /// 選択しているメニュー
        /// </summary>
        public Menu SelectMenu => (Menu) buttonGroup.SelectedButtonID;

        protected override void OnInit()
        {
            buttonGroup.Init();
            for (int i = 0; i < buttonGroup.ButtonList.Count; i++)
            {
                buttonGroup.ButtonList[i].id = i;
            }

            // Starts on the first menu, Profile, until ApplyParam picks another.
            buttonGroup.ChangeSelectState(0);
            buttonGroup.Selectable = true;
        }

        public override void ApplyParam(int param)
        {
            // Negative values fall back to the first menu, so -1 selects Profile; values above the
            // last index are passed on unchanged.
            if (param < 0)
            {
                param = 0;
            }

            buttonGroup.ChangeSelectState(param);
        }

        public override void Setup()
        {
            SingletonMonoBehaviour<TextManager>.I.AttachText(extraTitleText,SingletonMonoBehaviour<DataManager>.I.MasterExtraText.Get(MasterExtraTextConst.ROW.Title),TextManager.FontType.Common);
            buttonGroup.Setup();

            buttonGroup.OnSelectedButton(id =>
            {
                // カーソルを移動する
                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMove1));
            });

            buttonGroup.OnPressedButton(id =>
            {
                // 選択した時
                onSelectedMenu?.Invoke((Menu) id);
            });
        }

        public void MoveVerticalCursor(bool isUp)
        {
            // Passing isUp and its negation asks the group for exactly one direction per call.
            buttonGroup.UpdateCursor(isUp, !isUp);
        }

        public void OnSelectedMenu(Action<Menu> action)
        {
            onSelectedMenu = action;
        }

        public void OnClickBackButton(Action action)
        {
            backButton.onClick.AddListener(() => action?.Invoke());
        }
    }
}
