/*
 * Shop page for upgrading a unit from the battle deck. It uses the same list-and-detail layout as
 * the delete page, with hover, click, cursor and sort changes all refreshing the detail view.
 * Unlike the delete page, the upgrade error depends on the selected unit's level, so the last
 * price and money are stored and the error markers are re-checked on every selection change.
 * ApplyParam sets the unit list first and then the price. PlayUpgradeEffect hands its callbacks to
 * the detail view, and QuakeUpgradeButton is a coroutine the caller runs to shake the upgrade
 * button.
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
    public sealed class ShopUpgradeView : BaseAnimationView<(GameCacheData, int)>, IShopPageView
    {
        [SerializeField] private NewUnitDetailView detailView;
        [SerializeField] private NewUnitListView unitListView;
        [SerializeField] private Button upgradeButton;
        [SerializeField] private Button backButton;
        [SerializeField] private Text priceText;
        [SerializeField] private GameObject moneyNotEnoughErrorObj;
        [SerializeField] private GameObject levelMaxErrorObj;
        [SerializeField] private Text upgradeButonText;
        [SerializeField] private Text moneyNotEnoughText;
        [SerializeField] private Text levelMaxText;
        [SerializeField] private Transform upgradeButtonRootTransform;
        [SerializeField] private Component.Quaker upgradeButtonQuaker;

        /// <summary>
        /// Holds one handler, called after a clicked card has been selected and shown.
        /// </summary>
        private Action<SimpleUnitCard> onClickCard;

        // 最新の価格
        private int price;

        // 最新の所持金データ
        private int money;

        public UnitData SelectUnit => unitListView.SelectUnit;
        public Transform UpgradeButtonTransform => upgradeButton.transform;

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
            if (upgradeButonText != null)
            {
                SingletonMonoBehaviour<TextManager>.I.AttachText(upgradeButonText, SingletonMonoBehaviour<DataManager>.I.MasterCommonText.Get(MasterCommonTextConst.ROW.Upgrade), TextManager.FontType.Common);
            }

            if (moneyNotEnoughText != null)
            {
                SingletonMonoBehaviour<TextManager>.I.AttachText(moneyNotEnoughText, SingletonMonoBehaviour<DataManager>.I.MasterShopText.Get(MasterShopTextConst.ROW.NotEnoughMoney), TextManager.FontType.Common);
            }

            if (levelMaxText != null)
            {
                SingletonMonoBehaviour<TextManager>.I.AttachText(levelMaxText, SingletonMonoBehaviour<DataManager>.I.MasterShopText.Get(MasterShopTextConst.ROW.LevelMax), TextManager.FontType.Common);
            }
        }

        public override void ApplyParam((GameCacheData, int) param)
        {
            // The list is applied first, so the error check inside it uses the price stored by the
            // previous ApplyPrice (0 on the first call) until the next line stores the new one.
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
        /// <param name="price">選択中カードの強化価格</param>
        /// <param name="money">お金</param>
        public void ApplyPrice(int price, int money)
        {
            // Stored so that UpdateErrorDisplay can run again on selection changes without the
            // caller sending the price again.
            this.price = price;
            this.money = money;

            priceText.text = price.ToString();
            UpdateErrorDisplay();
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
        /// 強化のエフェクトを再生する
        /// </summary>
        /// <param name="onUpgrade">強化した時</param>
        /// <param name="onFinish">終了時</param>
        public void PlayUpgradeEffect(Action onUpgrade, Action onFinish)
        {
            // Both callbacks go straight to the detail view, which decides when each one runs.
            detailView.PlayUpgradeEffect(onUpgrade, onFinish);
        }

        /// <summary>
        /// ユニット詳細 View を更新する
        /// </summary>
        private void UpdateDetailView()
        {
            var unit = unitListView.SelectUnit;
            // Uses true for the second argument, where the delete page passes false.
            detailView.ApplyUnitData(unit, true);
            // The error depends on the selected unit's level, so every selection change re-checks
            // it.
            UpdateErrorDisplay();
        }

        /// <summary>
        /// UI のエラー表示を更新する
        /// </summary>
        private void UpdateErrorDisplay()
        {
            var unit = unitListView.SelectUnit;
            // Combines the stored price with the selected unit's level; only one error type comes
            // back, so at most one marker is shown.
            var errorType = ShopErrorChecker.CheckUpgradeError(price, unit.Level);
            // Only the money error turns the price red; a max-level error leaves it white.
            priceText.color = errorType == ShopErrorChecker.ErrorType.MoneyNotEnough ? Color.red : Color.white;

            // エラーオブジェクトの表示有無を更新する
            moneyNotEnoughErrorObj.SetActive(errorType == ShopErrorChecker.ErrorType.MoneyNotEnough);
            // Shown only when the checker reports LevelMax for the selected unit.
            levelMaxErrorObj.SetActive(errorType == ShopErrorChecker.ErrorType.LevelMax);
        }

        /// <summary>
        /// 強化ボタンをゆらゆらさせる
        /// </summary>
        public IEnumerator QuakeUpgradeButton()
        {
            // 震度の時間
            float time = 0f;
            // The shake lasts 0.5 s; unscaledDeltaTime keeps it running even when Time.timeScale
            // is 0.
            float quakeTime = 0.5f;

            upgradeButtonQuaker.Quake(3f, quakeTime);

            while (time <= quakeTime)
            {
                time += Time.unscaledDeltaTime;
                // The quaker's current offset is copied into the button root's local position once
                // per frame until the elapsed time passes quakeTime.
                upgradeButtonRootTransform.localPosition = upgradeButtonQuaker.QuakeVal;
                yield return null;
            }

            // Called after the loop, once the elapsed time exceeds 0.5 s.
            upgradeButtonQuaker.Stop();
        }

        public void OnClickCard(Action<SimpleUnitCard> action)
        {
            // Holds one handler; a later call replaces it.
            this.onClickCard = action;
        }

        public void OnClickUpgrade(Action action)
        {
            // Listeners accumulate, so each call adds another one.
            this.upgradeButton.onClick.AddListener(() => action?.Invoke());
        }

        public void OnClickBackButton(Action action)
        {
            // Listeners accumulate here as well, so each call adds another one.
            this.backButton.onClick.AddListener(() => action?.Invoke());
        }
    }
}
