/*
 * Wraps a NewUnitDetailView for one unit, adding close, left, right and unit-touch buttons whose
 * presses go to handlers the caller registers, plus a guide text set once at init.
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
    /// エピローグ画面のユニット詳細ビュー
    /// </summary>
    public sealed class ExtraUnitDetaiView : BaseAnimationView<Data.UnitData>
    {
        /// <summary>
        /// ユニット詳細ビュー
        /// </summary>
        [SerializeField] private NewUnitDetailView detailView;

        /// <summary>
        /// ボタン：閉じる
        /// </summary>
        [SerializeField] private Button closeButton;

        /// <summary>
        /// ボタン：アニメーション切り替え（左）
        /// </summary>
        [SerializeField] private Button leftButton;

        /// <summary>
        /// ボタン：アニメーション切り替え（右）
        /// </summary>
        [SerializeField] private Button rightButton;

        /// <summary>
        /// ボタン：ユニットタッチ
        /// </summary>
        [SerializeField] private Button unitTouchButton;

        /// <summary>
        /// アニメーション切替時文章表示テキスト
        /// </summary>
        [SerializeField] private Text animationGuideText;

        protected override void OnInit()
        {
            // The guide text is localized once at init and does not change with the unit shown.
            SingletonMonoBehaviour<TextManager>.I.AttachText(animationGuideText, SingletonMonoBehaviour<DataManager>.I.MasterExtraText.Get(MasterExtraTextConst.ROW.SwitchAnimation), TextManager.FontType.CommonEB);
        }

        public override void ApplyParam(Data.UnitData param)
        {
            // Only the unit data is forwarded here; all button handling goes through the OnClick
            // methods below.
            detailView.ApplyUnitData(param, false);
        }

        public void OnClickClose(Action action)
        {
            // Each OnClick method adds a listener through AddListener, so calling one twice runs
            // both handlers on a single click.
            closeButton.onClick.AddListener(() => action?.Invoke());
        }

        public void OnClickLeft(Action action)
        {
            leftButton.onClick.AddListener(() => action?.Invoke());
        }

        public void OnClickRight(Action action)
        {
            rightButton.onClick.AddListener(() => action?.Invoke());
        }

        public void OnClickUnitTouch(Action action)
        {
            unitTouchButton.onClick.AddListener(() => action?.Invoke());
        }
    }
}
