/*
 * Drives the unit-selection screen shown before a battle: a card list on one side and a detail
 * panel for whichever unit the list's cursor rests on. Cursor moves, pointer selection and sort
 * changes all go through the list first and then call UpdateDetailView, so the panel reads the new
 * selection. Each cursor move or pointer selection plays one cursor sound; a sort change plays
 * none. The back button only forwards presses to a handler the caller registers.
 */
using System;
using Framework;
using Project.Define;
using Project.Common;
using Project.Data;
using Project.Db;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI {
    /// <summary>
    /// バトル前のユニット選択画面
    /// </summary>
    public sealed class BattleDeckView : BaseAnimationView<BattleDeckCacheData> {
        /// <summary>
        /// 戻るボタン
        /// </summary>
        [SerializeField]
        private Button backButton;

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
        /// 初期化
        /// </summary>
        protected override void OnInit() {
            // The list is set up with the shared sort orders and its card count is capped at
            // GameConfig.DeckNumMax.
            unitListView.Init(NewUnitListView.CommonSortOrderList);
            unitListView.ApplyCardMax(GameConfig.DeckNumMax);
            unitListView.SetActiveCardCount(true);
            // The cursor starts on the first card.
            unitListView.CurrentIdx = 0;
        }

        /// <summary>
        /// セットアップ
        /// </summary>
        public override void Setup() {
            // Selecting a card with the pointer has the same result as moving the cursor with
            // keys: sound, selection change, then a detail refresh.
            unitListView.OnSelectCard(card => {
                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(
                    SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMove1)
                );
                unitListView.SelectCard(card);
                UpdateDetailView();
            });
        }

        protected override void OnOpen() {
            base.OnOpen();

            // The cursor is reset before the refresh so the detail panel matches the card under
            // the cursor when the screen opens.
            unitListView.ResetCursor();
            UpdateDetailView();
        }

        /// <summary>
        /// Paramをセット
        /// </summary>
        public override void ApplyParam(BattleDeckCacheData param) {
            // Only the unit list from the cache data is used here.
            unitListView.ApplyParam(param.UnitList);
        }

        /// <summary>
        /// 縦カーソルを移動
        /// </summary>
        public void MoveVerticalCursor(bool isUp) {
            // The cursor moves before the refresh, because UpdateDetailView reads the selection
            // that results from the move.
            unitListView.MoveVerticalCursor(isUp);
            SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(
                SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMove1)
            );
            UpdateDetailView();
        }

        /// <summary>
        /// 横カーソルを移動
        /// </summary>
        public void MoveHorizontalCursor(bool isLeft) {
            unitListView.MoveHorizontalCursor(isLeft);
            SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(
                SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMove1)
            );
            UpdateDetailView();
        }

        /// <summary>
        /// ソートを変更
        /// </summary>
        public void ChangeSort() {
            // A new sort can place a different unit under the cursor, so the details are refreshed
            // afterwards.
            unitListView.ChangeNextSort();
            UpdateDetailView();
        }

        /// <summary>
        /// 詳細表示を更新
        /// </summary>
        private void UpdateDetailView() {
            var unit = unitListView.SelectUnit;
            // The false flag is passed on unchanged; the upgrade screen passes true to the same
            // method.
            detailView.ApplyUnitData(unit, false);
        }

        /// <summary>
        /// 戻るボタン押下
        /// </summary>
        public void OnClickBackButton(Action action) {
            // AddListener adds to the existing listeners, so each call registers one more handler
            // and a press runs all of them.
            backButton.onClick.AddListener(() => {
                action?.Invoke();
            });
        }
    }
}
