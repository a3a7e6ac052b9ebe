/*
 * Runs the camp screen where the player picks a deck card to upgrade. It mirrors the delete
 * screen: the list drives the detail panel, hover selects with a sound, a click also notifies one
 * stored handler, and ApplyParam fills the list and remaining count. Each detail refresh here asks
 * the panel for its upgrade presentation and shows a level-max error when the selected unit cannot
 * be upgraded. PlayUpgradeEffect passes both callbacks to the detail panel, which decides when
 * onUpgrade and onFinish run.
 */
using System;
using Framework;
using Project.Common;
using Project.Data;
using Project.Db;
using Project.Define;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI {
    /// <summary>
    /// キャンプでデッキからカードを強化する画面
    /// </summary>
    public class CampUpgradeView : BaseAnimationView<(GameCacheData cacheData, int upgradeCount)> {
        /// <summary>
        /// タイトルテキスト
        /// </summary>
        [SerializeField]
        private Text titleText;

        /// <summary>
        /// ユニットの詳細
        /// </summary>
        [SerializeField]
        private NewUnitDetailView detailView;

        /// <summary>
        /// ユニットのリスト
        /// </summary>
        [SerializeField]
        private NewUnitListView unitListView;

        /// <summary>
        /// あと○回強化可能テキスト
        /// </summary>
        [SerializeField]
        private Text remainCntText;

        /// <summary>
        /// 強化ボタン
        /// </summary>
        [SerializeField]
        private Button upgradeButton;

        /// <summary>
        /// 強化テキスト
        /// </summary>
        [SerializeField]
        private Text upgradeText;

        /// <summary>
        /// レベルが足りないというエラーを表示するオブジェクト
        /// </summary>
        [SerializeField]
        private GameObject levelMaxErrorObj;

        /// <summary>
        /// レベルが足りないというテキスト
        /// </summary>
        [SerializeField]
        private Text levelMaxText;

        /// <summary>
        /// 選択されているユニット情報
        /// </summary>
        public UnitData SelectUnit => unitListView.SelectUnit;

        /// <summary>
        /// カードが押された時の挙動
        /// </summary>
        private Action<SimpleUnitCard> onClickCard;

        /// <summary>
        /// 初期化
        /// </summary>
        protected override void OnInit() {
            // Same list setup as the delete screen.
            unitListView.Init(NewUnitListView.CommonSortOrderList);
            unitListView.ApplyCardMax(GameConfig.DeckNumMax);
            unitListView.CurrentIdx = 0;
        }

        /// <summary>
        /// セットアップ
        /// </summary>
        public override void Setup() {
            SingletonMonoBehaviour<TextManager>.I.AttachText(titleText,
                SingletonMonoBehaviour<DataManager>.I.MasterCampText.Get(MasterCampTextConst.ROW.UpgradeTitle), TextManager.FontType.Common);
            unitListView.OnSelectCard(card => {
                unitListView.SelectCard(card);
                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(
                    SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMoveOnCard2)
                );
                UpdateDetailView();
            });
            // A click selects the card, refreshes the panel and error, and then notifies the
            // stored handler.
            unitListView.OnClickCard(card => {
                unitListView.SelectCard(card);
                UpdateDetailView();
                onClickCard?.Invoke(card);
            });

            // The upgrade label is optional, but the level-max text below is filled
            // unconditionally, so levelMaxText must be assigned.
            if (upgradeText != null) {
                SingletonMonoBehaviour<TextManager>.I.AttachText(upgradeText,
                    SingletonMonoBehaviour<DataManager>.I.MasterCommonText.Get(MasterCommonTextConst.ROW.Upgrade), TextManager.FontType.Special);
            }
            SingletonMonoBehaviour<TextManager>.I.AttachText(levelMaxText,
                SingletonMonoBehaviour<DataManager>.I.MasterShopText.Get(MasterShopTextConst.ROW.LevelMax), TextManager.FontType.Common);
        }

        /// <summary>
        /// Paramをセット
        /// </summary>
        public override void ApplyParam((GameCacheData cacheData, int upgradeCount) param) {
            ApplyUnitList(param.cacheData);
            // The remaining-count text is built from the same master row as the delete screen,
            // with param.upgradeCount.
            SingletonMonoBehaviour<TextManager>.I.AttachText(remainCntText,
                SingletonMonoBehaviour<DataManager>.I.MasterCommonText.Get(MasterCommonTextConst.ROW.RemainCount), param.upgradeCount, TextManager.FontType.Special);
        }

        /// <summary>
        /// Paramをセット
        /// </summary>
        public void ApplyUnitList(GameCacheData cache) {
            // Rebuilding and then reselecting the previous index keeps the cursor on the same slot
            // after an upgrade changes the data.
            unitListView.ApplyParam(cache.BattleDeck.UnitList);
            unitListView.SetSelectIdx(unitListView.CurrentIdx);
            UpdateDetailView();
        }

        /// <summary>
        /// 縦カーソルを移動
        /// </summary>
        public void MoveVerticalCursor(bool isUp) {
            // The cursor moves before the refresh, so both the detail panel and the error state
            // follow the new selection.
            unitListView.MoveVerticalCursor(isUp);
            SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(
                SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMoveOnCard2)
            );
            UpdateDetailView();
        }

        /// <summary>
        /// 横カーソルを移動
        /// </summary>
        public void MoveHorizontalCursor(bool isLeft) {
            unitListView.MoveHorizontalCursor(isLeft);
            SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(
                SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMoveOnCard2)
            );
            UpdateDetailView();
        }

        /// <summary>
        /// ソートを変更
        /// </summary>
        public void ChangeSort() {
            // A new sort can change the unit under the cursor, so the panel and error state are
            // refreshed afterwards.
            unitListView.ChangeNextSort();
            UpdateDetailView();
        }

        /// <summary>
        /// 強化演出を再生
        /// </summary>
        public void PlayUpgradeEffect(Action onUpgrade, Action onFinish) {
            // Both callbacks go to the detail panel without being wrapped.
            detailView.PlayUpgradeEffect(onUpgrade, onFinish);
        }

        /// <summary>
        /// 詳細表示を更新
        /// </summary>
        private void UpdateDetailView() {
            var unit = unitListView.SelectUnit;
            // Unlike the delete and battle deck screens, this passes true to the detail panel.
            detailView.ApplyUnitData(unit, true);
            // The error state is updated on every detail refresh, so it follows each cursor, sort
            // or data change.
            UpdateErrorDisplay();
        }

        /// <summary>
        /// エラー表示を更新
        /// </summary>
        private void UpdateErrorDisplay() {
            var unit = unitListView.SelectUnit;
            // The error object is shown exactly when the selected unit reports that it cannot
            // upgrade.
            levelMaxErrorObj.SetActive(!unit.CanUpgrade);
        }

        /// <summary>
        /// カード押下
        /// </summary>
        public void OnClickCard(Action<SimpleUnitCard> action) {
            // A later call replaces the stored handler.
            onClickCard = action;
        }

        /// <summary>
        /// 強化ボタン押下
        /// </summary>
        public void OnClickUpgrade(Action action) {
            // Each call adds another listener to the upgrade button.
            upgradeButton.onClick.AddListener(() => {
                action?.Invoke();
            });
        }
    }
}
