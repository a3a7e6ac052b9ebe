/*
 * Shop page where the player picks a unit from the battle deck to delete. A unit list view shows
 * the deck, a detail view mirrors the selected unit, and the price text and error markers show
 * whether deletion is allowed. Hover, click, cursor moves, sort changes and list refreshes all end
 * in UpdateDetailView, which keeps the detail panel matched to unitListView.SelectUnit. ApplyParam
 * takes the cache and a price, and ShopErrorChecker decides which error marker appears. Presses go
 * out through handlers registered with OnClickCard, OnClickDelete and OnClickBackButton;
 * QuakeDeleteButton is a coroutine the caller runs to shake the delete button.
 */
using Framework;
using Project.App.Shop;
using Project.Common;
using Project.Data;
using Project.Db;
using Project.Define;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
    public sealed class ShopDeleteView : BaseAnimationView<(GameCacheData, int)>, IShopPageView
    {
        [SerializeField] private NewUnitDetailView detailView;
        [SerializeField] private NewUnitListView unitListView;
        [SerializeField] private Button deleteButton;
        [SerializeField] private Button backButton;
        [SerializeField] private Text priceText;
        [SerializeField] private GameObject moneyNotEnoughErrorObj;
        [SerializeField] private GameObject deckNotEnoughErrorObj;
        [SerializeField] private Text deleteButtonText;
        [SerializeField] private Text moneyNotEnoughText;
        [SerializeField] private Text deckNotEnoughText;
        [SerializeField] private Transform deleteButtonRootTransform;
        [SerializeField] private Component.Quaker deleteButtonQuaker;

        /// <summary>
        /// Holds one handler, called after a clicked card has been selected and shown.
        /// </summary>
        private Action<SimpleUnitCard> onClickCard;

        public UnitData SelectUnit => unitListView.SelectUnit;
        public Transform DeleteButtonTransform => deleteButton.transform;

        protected override void OnInit()
        {
            // The list is capped at the deck maximum and starts with its cursor on the first card.
            unitListView.Init(NewUnitListView.CommonSortOrderList);
            unitListView.ApplyCardMax(GameConfig.DeckNumMax);

            // 初期カーソル表示を設定しておく
            unitListView.CurrentIdx = 0;
        }

        public override void Setup()
        {
            // Hovering plays the cursor sound, but clicking does not; both select the card and
            // refresh the detail view.
            unitListView.OnSelectCard((card) =>
            {
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMoveOnCard2));
                unitListView.SelectCard(card);
                UpdateDetailView();
            });
            unitListView.OnClickCard((card) =>
            {
                unitListView.SelectCard(card);
                UpdateDetailView();
                onClickCard?.Invoke(card);
            });

            // Each text field is optional, and a missing one is skipped.
            if (deleteButtonText != null)
            {
                SingletonMonoBehaviour<TextManager>.I.AttachText(deleteButtonText, SingletonMonoBehaviour<DataManager>.I.MasterCommonText.Get(MasterCommonTextConst.ROW.Delete), TextManager.FontType.Common);
            }

            if (moneyNotEnoughText != null)
            {
                SingletonMonoBehaviour<TextManager>.I.AttachText(moneyNotEnoughText, SingletonMonoBehaviour<DataManager>.I.MasterShopText.Get(MasterShopTextConst.ROW.NotEnoughMoney), TextManager.FontType.Common);
            }

            if (deckNotEnoughText != null)
            {
                SingletonMonoBehaviour<TextManager>.I.AttachText(deckNotEnoughText, SingletonMonoBehaviour<DataManager>.I.MasterShopText.Get(MasterShopTextConst.ROW.UnDeleteable), TextManager.FontType.Common);
            }
        }

        public override void ApplyParam((GameCacheData, int) param)
        {
            ApplyUnitList(param.Item1);
            ApplyPrice(param.Item2, param.Item1.Money);
        }

        /// <summary>
        /// 表示しているユニットを更新する
        /// </summary>
        /// <param name="cache">表示するユニットを持つキャッシュデータ</param>
        public void ApplyUnitList(GameCacheData cache)
        {
            unitListView.ApplyParam(cache.BattleDeck.UnitList);
            // Re-applies the current index after the list is rebuilt, so the new cards show the
            // selection.
            unitListView.SetSelectIdx(unitListView.CurrentIdx);
            UpdateDetailView();
        }

        /// <summary>
        /// お金を表示する
        /// </summary>
        public void ApplyPrice(int price, int money)
        {
            priceText.text = price.ToString();

            // お金が足りない場合は赤色に変える
            var errorType = ShopErrorChecker.CheckDeleteError(price);
            // Only the money error turns the price red; a deck error leaves it white.
            priceText.color = errorType == ShopErrorChecker.ErrorType.MoneyNotEnough ? Color.red : Color.white;

            // エラーオブジェクトの表示有無を更新する
            moneyNotEnoughErrorObj.SetActive(errorType == ShopErrorChecker.ErrorType.MoneyNotEnough);
            deckNotEnoughErrorObj.SetActive(errorType == ShopErrorChecker.ErrorType.DeckNotEnough);
        }

        /// <summary>
        /// 垂直方向にカーソルを動かす
        /// </summary>
        /// <param name="isUp">上に動かすか</param>
        public void MoveVerticalCursor(bool isUp)
        {
            unitListView.MoveVerticalCursor(isUp);
            // The sound plays on every call, whatever the list view did with the cursor.
            SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMoveOnCard2));
            UpdateDetailView();
        }

        /// <summary>
        /// 水平方向にカーソルを動かす
        /// </summary>
        /// <param name="isLeft">左に動かすか</param>
        public void MoveHorizontalCursor(bool isLeft)
        {
            unitListView.MoveHorizontalCursor(isLeft);
            SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMoveOnCard2));
            UpdateDetailView();
        }

        /// <summary>
        /// ソートを変更する
        /// </summary>
        public void ChangeSort()
        {
            unitListView.ChangeNextSort();
            // Refreshes the detail view after re-sorting, because the list may now return a
            // different SelectUnit.
            UpdateDetailView();
        }

        /// <summary>
        /// 削除のエフェクトを再生する
        /// </summary>
        public void PlayDeleteEffect(UnitData unit, Action onFinish)
        {
            // The card is looked up by unit, and onFinish is handed to that card's delete effect.
            unitListView.FindUnitCard(unit).PlayDeleteEffect(onFinish);
        }

        /// <summary>
        /// ユニット詳細 View を更新する
        /// </summary>
        private void UpdateDetailView()
        {
            var unit = unitListView.SelectUnit;
            // Uses false for the second argument, where the upgrade page passes true.
            detailView.ApplyUnitData(unit, false);
        }

        /// <summary>
        /// 削除ボタンをゆらゆらさせる
        /// </summary>
        public IEnumerator QuakeDeleteButton()
        {
            // 震度の時間
            float time = 0f;
            // The shake lasts 0.5 s; unscaledDeltaTime keeps it running even when Time.timeScale
            // is 0.
            float quakeTime = 0.5f;

            deleteButtonQuaker.Quake(3f, quakeTime);

            while (time <= quakeTime)
            {
                time += Time.unscaledDeltaTime;
                // The quaker's current offset is copied into the button root's local position once
                // per frame until the elapsed time passes quakeTime.
                deleteButtonRootTransform.localPosition = deleteButtonQuaker.QuakeVal;
                yield return null;
            }
            // Called after the loop, once the elapsed time exceeds 0.5 s.
            deleteButtonQuaker.Stop();
        }

        public void OnClickCard(Action<SimpleUnitCard> action)
        {
            // Holds one handler; a later call replaces it.
            this.onClickCard = action;
        }

        public void OnClickDelete(Action action)
        {
            // Listeners accumulate, so each call adds another one.
            this.deleteButton.onClick.AddListener(() => action?.Invoke());
        }

        public void OnClickBackButton(Action action)
        {
            this.backButton.onClick.AddListener(() => action?.Invoke());
        }
    }
}
