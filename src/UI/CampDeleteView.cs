/*
 * Runs the camp screen where the player picks a deck card to delete. The card list drives the
 * detail panel; keyboard moves and pointer hover both refresh it, while a pointer click also
 * passes the card to the single handler stored by OnClickCard. ApplyParam fills the list from the
 * cached battle deck and shows the remaining delete count. After a deletion, ApplyUnitList can be
 * called again to rebuild the list while keeping the cursor index. PlayDeleteEffect finds the card
 * for a unit and plays its effect, then hands control back through onFinish.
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
    /// キャンプでデッキからカードを削除する画面
    /// </summary>
    public sealed class CampDeleteView : BaseAnimationView<(GameCacheData cacheData, int deleteCount)> {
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
        /// あと○回削除可能テキスト
        /// </summary>
        [SerializeField]
        private Text remainCntText;

        /// <summary>
        /// 削除ボタン
        /// </summary>
        [SerializeField]
        private Button deleteButton;

        /// <summary>
        /// 削除テキスト
        /// </summary>
        [SerializeField]
        private Text deleteText;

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
            // Same list setup as the other deck screens, except the active-card count display is
            // not turned on here.
            unitListView.Init(NewUnitListView.CommonSortOrderList);
            unitListView.ApplyCardMax(GameConfig.DeckNumMax);
            unitListView.CurrentIdx = 0;
        }

        /// <summary>
        /// セットアップ
        /// </summary>
        public override void Setup() {
            // The title comes from the camp text master data in the common font.
            SingletonMonoBehaviour<TextManager>.I.AttachText(titleText,
                SingletonMonoBehaviour<DataManager>.I.MasterCampText.Get(MasterCampTextConst.ROW.DeleteTitle), TextManager.FontType.Common);

            // Hover selection plays the card-cursor sound but does not notify the click handler.
            unitListView.OnSelectCard(card => {
                unitListView.SelectCard(card);
                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(
                    SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMoveOnCard2)
                );
                UpdateDetailView();
            });
            // A click plays no sound; it selects the card, refreshes the details, and then
            // notifies the stored handler with the card.
            unitListView.OnClickCard(card => {
                unitListView.SelectCard(card);
                UpdateDetailView();
                onClickCard?.Invoke(card);
            });

            // The delete label is optional and is filled only when assigned.
            if (deleteText != null) {
                SingletonMonoBehaviour<TextManager>.I.AttachText(deleteText,
                    SingletonMonoBehaviour<DataManager>.I.MasterCommonText.Get(MasterCommonTextConst.ROW.Delete), TextManager.FontType.Special);
            }
        }

        /// <summary>
        /// Paramをセット
        /// </summary>
        public override void ApplyParam((GameCacheData cacheData, int deleteCount) param) {
            ApplyUnitList(param.cacheData);
            // The remaining-count text is built from a master text row plus param.deleteCount.
            SingletonMonoBehaviour<TextManager>.I.AttachText(remainCntText,
                SingletonMonoBehaviour<DataManager>.I.MasterCommonText.Get(MasterCommonTextConst.ROW.RemainCount), param.deleteCount, TextManager.FontType.Special);
        }

        /// <summary>
        /// Paramをセット
        /// </summary>
        public void ApplyUnitList(GameCacheData cache) {
            // After the list is rebuilt, the cursor is reselected at its previous index so it does
            // not jump back to the start.
            unitListView.ApplyParam(cache.BattleDeck.UnitList);
            unitListView.SetSelectIdx(unitListView.CurrentIdx);
            UpdateDetailView();
        }

        /// <summary>
        /// 縦カーソルを移動
        /// </summary>
        public void MoveVerticalCursor(bool isUp) {
            // The card-cursor sound here differs from the one the battle deck screen uses.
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
            unitListView.ChangeNextSort();
            UpdateDetailView();
        }

        /// <summary>
        /// 削除演出を再生
        /// </summary>
        public void PlayDeleteEffect(UnitData unit, Action onFinish) {
            var unitCard = unitListView.FindUnitCard(unit);
            // onFinish is passed straight to the card's effect, so the caller decides what happens
            // when it ends.
            unitCard.PlayDeleteEffect(onFinish);
        }

        /// <summary>
        /// 詳細表示を更新
        /// </summary>
        private void UpdateDetailView() {
            var unit = unitListView.SelectUnit;
            // The false flag matches the battle deck screen; the upgrade screen passes true.
            detailView.ApplyUnitData(unit, false);
        }

        /// <summary>
        /// カード押下
        /// </summary>
        public void OnClickCard(Action<SimpleUnitCard> action) {
            // A later call replaces the handler; nothing accumulates here.
            onClickCard = action;
        }

        /// <summary>
        /// 削除ボタン押下
        /// </summary>
        public void OnClickDelete(Action action) {
            // Unlike OnClickCard, each call adds one more button listener.
            deleteButton.onClick.AddListener(() => {
                action?.Invoke();
            });
        }
    }
}
