/*
 * Shows the battle deck when it holds too many units and lets the player pick units to delete. A
 * NewUnitListView holds the cards, selection and sorting, and a NewUnitDetailView mirrors
 * whichever unit is selected. OnInit configures the list once, Setup wires the hover and click
 * handlers and sets the localized title and delete texts, and ApplyParam or ApplyUnitList fills
 * the list from the cached battle deck. Hover, click, arrow moves, sorting and refreshes all end
 * in UpdateDetailView, so the detail panel follows the cursor.
 */
using Project.Component;
using Project.Data;
using System;
using Project.Common;
using Project.Db;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
    using Define;

    public sealed class DeckOverDeleteView : BaseAnimationView<(GameCacheData cache, int deckNumMax)>
    {
        #region Field Inspector
        [SerializeField]
        private Text titleText = null;
        [SerializeField]
        private NewUnitDetailView detailView = null;
        [SerializeField]
        private NewUnitListView unitListView = null;
        [SerializeField]
        private Button deleteButton = null;
        [SerializeField]
        private Text deleteText = null;
        #endregion Field Inspector
        
        /** カード選択時に押した時の処理 */
        private Action<SimpleUnitCard> onClickCard = null;

        /** 選択しているユニット */
        public UnitData SelectUnit => unitListView.SelectUnit;
        
        protected override void OnInit()
        {
            // The list is capped at GameConfig.DeckNumMax cards and its cursor starts on index 0,
            // so the first ApplyUnitList selects the first card.
            unitListView.Init(NewUnitListView.CommonSortOrderList);
            unitListView.ApplyCardMax(GameConfig.DeckNumMax);
            unitListView.CurrentIdx = 0;
        }
        
        public override void Setup()
        {
            // Hovering a card moves the selection and plays the cursor sound. Clicking does the
            // same without the sound, then forwards the card to the handler set through
            // OnClickCard.
            unitListView.OnSelectCard(card =>
            {
                unitListView.SelectCard(card);
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMoveOnCard2));
                UpdateDetailView();
            });
            
            unitListView.OnClickCard(card =>
            {
                unitListView.SelectCard(card);
                UpdateDetailView();
                onClickCard?.Invoke(card);
            });
            
            TextManager.I.AttachText(titleText, DataManager.I.MasterCommonText.Get(MasterCommonTextConst.ROW.DeckOver), TextManager.FontType.Common);
            TextManager.I.AttachText(deleteText, DataManager.I.MasterCommonText.Get(MasterCommonTextConst.ROW.Delete), TextManager.FontType.Common);
        }

        public override void ApplyParam((GameCacheData cache, int deckNumMax) param)
        {
            ApplyUnitList(param.cache);
        }

        /** ユニットリストを適応する */
        public void ApplyUnitList(GameCacheData cache)
        {
            unitListView.ApplyParam(cache.BattleDeck.UnitList);
            // Reapplying CurrentIdx after the list is rebuilt keeps the cursor on the same slot,
            // for example when the deck is passed in again after a unit is deleted.
            unitListView.SetSelectIdx(unitListView.CurrentIdx);
            UpdateDetailView();
        }

        /**
         * 上下矢印を押した時のカードカーソルを移動する.
         * @param isUp 上を押しか
         */
        public void MoveVerticalCursor(bool isUp)
        {
            unitListView.MoveVerticalCursor(isUp);
            SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMoveOnCard2));
            UpdateDetailView();
        }
        
        /**
         * 左右矢印を押した時のカードカーソルを移動する.
         * @param isLeft 左を押しか
         */
        public void MoveHorizontalCursor(bool isLeft)
        {
            unitListView.MoveHorizontalCursor(isLeft);
            SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMoveOnCard2));
            UpdateDetailView();
        }
        
        /** ソートを変更する */
        public void ChangeSort()
        {
            // Sorting changes which unit is under the cursor, so the detail view is refreshed, but
            // unlike cursor moves no sound plays.
            unitListView.ChangeNextSort();
            UpdateDetailView();
        }

        /**
         * デッキからユニットを削除する演出を再生する.
         * @param unit 削除したいユニットデータ
         * @param onFinish 演出終了時に再生する処理
         */
        public void PlayDeleteEffect(UnitData unit, Action onFinish)
        {
            // onFinish goes to the card's own effect, so the caller decides what happens once the
            // animation ends.
            unitListView.FindUnitCard(unit).PlayDeleteEffect(onFinish);
        }
        
        /** 詳細情報を更新する */
        private void UpdateDetailView()
        {
            var unit = unitListView.SelectUnit;
            detailView.ApplyUnitData(unit, false);
        }

        /**
         * Listカードを押した時の処理を登録する.
         * @param action カードを押した時の処理
         */
        public void OnClickCard(Action<SimpleUnitCard> action)
        {
            // Holds a single handler; a later call replaces the earlier one.
            onClickCard = action;
        }

        /**
         * 削除したいユニットを押した時の処理を登録する.
         * @param action 削除したいユニットを押した時の処理
         */
        public void OnClickDelete(Action action)
        {
            // Each call adds another listener, so registering twice runs both actions on one
            // press.
            deleteButton.onClick.AddListener(() => action?.Invoke());
        }
    }
}
