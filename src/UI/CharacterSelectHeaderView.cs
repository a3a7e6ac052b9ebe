/*
 * The header shows a player rank label and a two-digit rank number, plus a back button with
 * darkening overlays and platform-specific input icons. Setup fills the label and ApplyParam the
 * number. The Interactable override keeps the back button's own interactable state in step with
 * the view. OnClickBack attaches the caller's handler to the button.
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
    /// キャラ選択画面 ヘッダー
    /// </summary>
    public sealed class CharacterSelectHeaderView : BaseView<int>
    {
        [SerializeField]
        private Text playerRankText;

        [SerializeField]
        private Text playerRankNumText;

        [SerializeField]
        private Button backButton;

        [SerializeField]
        private GameObject[] backButtonBlackOutObj;

        [SerializeField]
        private PlatformButtonIcon[] platformIcon;

        public override bool Interactable
        {
            get => base.Interactable;
            set
            {
                // Without this, the back button would stay clickable while the view is disabled.
                base.Interactable = value;

                this.backButton.interactable = value;
            }
        }

        protected override void OnInit()
        {
            // Starts with the back button's overlays hidden.
            BlackOutBackButton(false);
        }

        public void BlackOutBackButton(bool isBlackOut)
        {
            foreach (GameObject obj in backButtonBlackOutObj)
            {
                obj.SetActive(isBlackOut);
            }
        }

        public override void Setup()
        {
            // ランク表記を更新
            TextManager.I.AttachText(playerRankText,
                DataManager.I.MasterCharacterSelectText.Get(MasterCharacterSelectTextConst.ROW.PlayerRank),
                TextManager.FontType.Common);
        }

        /// <summary>
        /// Viewのステータスを操作
        /// </summary>
        /// <param name="param">PlayerRank</param>
        public override void ApplyParam(int param)
        {
            // Always at least two digits. Rank 7 shows as "07", and 123 stays "123".
            playerRankNumText.text = param.ToString("D2");
        }

        /// <summary>
        /// ボタンのアイコンを切り替え
        /// </summary>
        public void OnChangeInputInterface()
        {
            foreach (PlatformButtonIcon buttonIcon in platformIcon)
            {
                // Every icon is switched, so they all reflect the same input device.
                buttonIcon.SwitchIcon();
            }
        }

        /// <summary>
        /// 戻るボタンが押された時
        /// </summary>
        /// <param name="action"></param>
        public void OnClickBack(Action action)
        {
            // 戻る画面ボタンのリスナーを登録
            backButton.onClick.AddListener(() =>
            {
                // AddListener adds a listener rather than replacing one, so each call to
                // OnClickBack adds another handler that runs on click.
                action?.Invoke();
            });
        }
    }
}
