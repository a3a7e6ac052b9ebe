/*
 * Shop page view that fills a fixed set of ShopCard objects from a product list. It mirrors the
 * card under a grid cursor into the detail view, price text and error markers. ApplyParam does the
 * first fill, reload price and cursor setup; ProcReload refills the cards and slides them in one
 * by one; ApplyMoney refreshes every card for a new money amount. Card hover and click handlers
 * move the cursor through SetCurrentIdx, while the Buy, Reload and Back buttons and the card click
 * forward to handlers the caller registers. The stored money field must be current before
 * ApplyReloadPrice runs, because that method colours the price from it.
 */
using Cysharp.Threading.Tasks;
using System.Collections;
using System.Collections.Generic;
using System;
using Framework;
using Project.App.Shop;
using Project.Component;
using Project.Common;
using Project.Data;
using Project.Db;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
    /// <summary>
    /// ショップビュー
    /// </summary>
    public sealed class ShopView : BaseAnimationView<(List<ShopProductData> productList, int reloadPrice, int money)>,IShopPageView
    {
        /// <summary>
        /// Cards are indexed by product position, so this list needs at least as many cards as any
        /// product list passed in.
        /// </summary>
        [SerializeField]
        private List<ShopCard> shopCardList;
        [SerializeField]
        private GridMoveableCursor gridCursor;
        [SerializeField]
        private Text reloadPriceText;
        [SerializeField]
        private NewUnitDetailView detailView;
        [SerializeField]
        private Button reloadButton;
        [SerializeField]
        private Button buyButton;
        [SerializeField]
        private Button backButton;
        [SerializeField]
        private Text priceText;
        [SerializeField]
        private GameObject deckFullErrorObj;
        [SerializeField]
        private GameObject moneyNotEnoughErrorObj;
        [SerializeField]
        private Text buyButtonText;
        [SerializeField]
        private Text moneyNotEnoughText;
        [SerializeField]
        private Text deckFullText;
        [SerializeField]
        private Transform buyButtonRootTransform;
        [SerializeField]
        private Quaker buyButtonQuaker;
        [SerializeField]
        private Transform reloadButtonRootTransform;
        [SerializeField]
        private Quaker reloadButtonQuaker;
        /// <summary>
        /// Seconds waited after each card's SlideIn in ProcReload; with 0.1 and five cards, the
        /// fifth starts sliding 0.4 s after the first.
        /// </summary>
        [SerializeField]
        private float slideInDelayDuration = 0.1f;

        /// <summary>
        /// Latest money amount given to ApplyParam, ApplyProductList, ProcReload or ApplyMoney;
        /// ApplyReloadPrice compares the reload price against it.
        /// </summary>
        private int money;
        /// <summary>
        /// Single handler, replaced by each OnClickCard call and invoked with the selected product
        /// after a card click.
        /// </summary>
        private Action<ShopProductData> onClickCard;

        public Transform ReloadButtonTransform => reloadButton.transform;
        public Transform BuyButtonTransform => buyButton.transform;
        /// <summary>
        /// Cursor index 0 is a slot with no card, so cursor index i is shopCardList[i - 1]; this
        /// getter assumes the cursor is never 0 here.
        /// </summary>
        public Transform SelectCardTransform => shopCardList[gridCursor.CurrentIdx - 1].transform;

        /// <summary>
        /// Yields null when the cursor is on the empty slot or past the cards, e.g. CurrentIdx 0
        /// gives idx -1 and so null.
        /// </summary>
        public ShopProductData SelectProduct
        {
            get
            {
                int idx = gridCursor.CurrentIdx - 1;
                return 0 <= idx && idx < shopCardList.Count ? shopCardList[idx].ProductData : null;
            }
        }

        public override void ApplyParam((List<ShopProductData> productList, int reloadPrice, int money) param)
        {
            // Runs before ApplyReloadPrice so that the money field is already updated for the
            // price colour comparison.
            ApplyProductList(param.productList, param.money);
            ApplyReloadPrice(param.reloadPrice);
            // One extra cursor slot for the empty index 0, so three products give cursor indices 0
            // to 3 and SetCurrentIdx(1) selects the first card.
            gridCursor.Setup(param.productList.Count + 1);
            SetCurrentIdx(1);
            // Each localized label is attached only when its Text field is assigned in the
            // inspector.
            if (buyButtonText != null)
            {
                TextManager.I.AttachText(buyButtonText, DataManager.I.MasterShopText.Get(MasterShopTextConst.ROW.Buy), TextManager.FontType.Common);
            }

            if (moneyNotEnoughText != null)
            {
                TextManager.I.AttachText(moneyNotEnoughText, DataManager.I.MasterShopText.Get(MasterShopTextConst.ROW.NotEnoughMoney), TextManager.FontType.Common);
            }

            if (deckFullText != null)
            {
                TextManager.I.AttachText(deckFullText, DataManager.I.MasterShopText.Get(MasterShopTextConst.ROW.DeckMax), TextManager.FontType.Common);
            }
        }

        public void ApplyProductList(List<ShopProductData> productList, int money)
        {
            this.money = money;

            for (int idx = 0; idx < productList.Count; idx++)
            {
                var product = productList[idx];
                var card = shopCardList[idx];
                card.AttachCardImage(AssetLoader.I.GetSprite(product.UnitData.CardImageRID));
                // Each lambda captures this iteration's product and finds the card holding it by
                // reference, then adds 1 to turn the list index into a cursor index.
                card.OnHoverMouseCursor(() =>
                {
                    var findIdx = shopCardList.FindIndex(x => x.ProductData == product);
                    SetCurrentIdx(findIdx + 1);
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMoveOnCard2));
                });
                // The cursor moves before the callback, so SelectProduct returns this card's
                // product when onClickCard runs.
                card.OnClick(() =>
                {
                    var findIdx = shopCardList.FindIndex(x => x.ProductData == product);
                    SetCurrentIdx(findIdx + 1);
                    onClickCard?.Invoke(SelectProduct);
                });
                card.ApplyParam((product.UnitData, product, money));
            }
        }

        /// <summary>
        /// Hides every card, waits a frame, refills cards for the new products, re-applies the
        /// selection at the unchanged cursor, slides all cards in with a delay between them, waits
        /// for the last card's animation and then calls onFinish.
        /// </summary>
        public IEnumerator ProcReload(List<ShopProductData> productList, int money, Action onFinish)
        {
            this.money = money;

            foreach (var card in shopCardList)
            {
                card.Hide();
            }
            
            yield return null;
            
            for (var idx = 0; idx < productList.Count; idx++)
            {
                var product = productList[idx];
                var card = shopCardList[idx];
                card.AttachCardImage(AssetLoader.I.GetSprite(product.UnitData.CardImageRID));
                card.OnHoverMouseCursor(() =>
                {
                    var findIdx = shopCardList.FindIndex(x => x.ProductData == product);
                    SetCurrentIdx(findIdx + 1);
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMoveOnCard2));
                });
                card.OnClick(() =>
                {
                    var findIdx = shopCardList.FindIndex(x => x.ProductData == product);
                    SetCurrentIdx(findIdx + 1);
                    onClickCard?.Invoke(SelectProduct);
                });
                card.ApplyParam((product.UnitData, product, money));
            }
            // Cursor position is kept, but the card at that slot now holds a new product, so the
            // detail view, price and error markers are rebuilt.
            SetCurrentIdx(gridCursor.CurrentIdx);

            // Every card in shopCardList slides in, including any beyond productList.Count.
            foreach (var card in shopCardList)
            {
                card.SlideIn();
                yield return new WaitForSeconds(slideInDelayDuration);
            }

            // Only the last card is polled, since it is the last to start sliding.
            while (shopCardList[^1].IsPlayingAnime)
            {
                yield return null;
            }
            
            onFinish?.Invoke();
        }

        public void ApplyReloadPrice(int price)
        {
            reloadPriceText.text = price.ToString();
            // Red when money is below the price, e.g. money 50 against price 80; money 80 against
            // price 80 shows white.
            reloadPriceText.color = money < price ? Color.red : Color.white;
        }

        /// <summary>
        /// Pushes the new amount into each card's existing product data, then re-selects the
        /// current slot so the price colour and error markers follow the new money.
        /// </summary>
        public void ApplyMoney(int money)
        {
            this.money = money;
            foreach (var card in shopCardList)
            {
                card.ApplyProductData(card.ProductData, money);
            }
            SetCurrentIdx(gridCursor.CurrentIdx);
        }
        
        /// <summary>
        /// idx is a cursor index and is decremented to a list index; only the matching card is
        /// marked selected, and its unit data, price string and ShopErrorChecker result drive the
        /// detail view, price colour and the two error objects.
        /// </summary>
        public void SetCurrentIdx(int idx)
        {
            gridCursor.CurrentIdx = idx;
            ShopCard selectCard = null;
            
            idx--;
            for (int i = 0; i < shopCardList.Count; ++i)
            {
                var card = shopCardList[i];
                card.SetSelectState(i == idx);
                // The selected card is read back through IsSelect after SetSelectState rather than
                // indexed directly.
                if (card.IsSelect)
                {
                    selectCard = card;
                }
            }

            detailView.ApplyUnitData(selectCard.ProductData.UnitData, false);
            // The price string is copied from the card's own PriceText, so both always show the
            // same text.
            priceText.text = selectCard.PriceText.text;

            var errorType = ShopErrorChecker.CheckBuyError(selectCard.ProductData);
            priceText.color = errorType == ShopErrorChecker.ErrorType.MoneyNotEnough ? Color.red : Color.white;
            // At most one error object is shown, because the checker returns a single error type.
            deckFullErrorObj.SetActive(errorType == ShopErrorChecker.ErrorType.DeckFull);
            moneyNotEnoughErrorObj.SetActive(errorType == ShopErrorChecker.ErrorType.MoneyNotEnough);
        }

        public void MoveVerticalCursor(bool isUp)
        {
            // After the move and optional skip below, the sound plays and SetCurrentIdx refreshes
            // the cards and detail for the new slot.
            gridCursor.MoveVertical(isUp);
            if (gridCursor.CurrentIdx == 0)
            {
                /*
                 * 0の場合は選択肢がない項目なので、もう1度移動する
                 */
                gridCursor.MoveVertical(isUp);
            }
            SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMoveOnCard2));
            SetCurrentIdx(gridCursor.CurrentIdx);
        }
        
        public void MoveHorizontalCursor(bool isLeft)
        {
            // The grid method takes the opposite flag, so isLeft true calls MoveHorizontal(false)
            // and isLeft false calls MoveHorizontal(true).
            gridCursor.MoveHorizontal(!isLeft);
            if (gridCursor.CurrentIdx == 0)
            {
                /*
                 * 0の場合は選択肢がない項目なので、もう1度移動する
                 */
                gridCursor.MoveHorizontal(!isLeft);
            }
            SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMoveOnCard2));
            SetCurrentIdx(gridCursor.CurrentIdx);
        }

        /// <summary>
        /// Shakes the buy button with magnitude 3 for 0.5 s, copying the quaker's offset into the
        /// button root's local position every frame, then stops the quaker.
        /// </summary>
        public IEnumerator QuakeBuyButton()
        {
            var time = 0f;
            var quakeTime = 0.5f;
            buyButtonQuaker.Quake(magnitude: 3f, quakeTime);
            // Uses unscaled delta time, so the shake runs on real time whatever Time.timeScale is;
            // with <= the loop continues until the total passes 0.5 s.
            while (time <= quakeTime)
            {
                time += Time.unscaledDeltaTime;
                buyButtonRootTransform.localPosition = buyButtonQuaker.QuakeVal;
                yield return null;
            }
            buyButtonQuaker.Stop();
        }

        /// <summary>
        /// Same shake as QuakeBuyButton, applied to the reload button root and its own quaker.
        /// </summary>
        public IEnumerator QuakeReloadButton()
        {
            var time = 0f;
            var quakeTime = 0.5f;
            reloadButtonQuaker.Quake(magnitude: 3f, quakeTime);
            while (time <= quakeTime)
            {
                time += Time.unscaledDeltaTime;
                reloadButtonRootTransform.localPosition = reloadButtonQuaker.QuakeVal;
                yield return null;
            }
            reloadButtonQuaker.Stop();
        }

        /// <summary>
        /// Replaces any earlier card handler rather than adding another.
        /// </summary>
        public void OnClickCard(Action<ShopProductData> action) => onClickCard = action;

        /// <summary>
        /// Uses AddListener, so each call adds one more listener and calling this twice makes one
        /// click run both actions; the same holds for the Buy and Back registrations below.
        /// </summary>
        public void OnClickReload(Action action) => reloadButton.onClick.AddListener(() => action?.Invoke());

        public void OnClickBuy(Action action) => buyButton.onClick.AddListener(() => action?.Invoke());

        public void OnClickBackButton(Action action) => backButton.onClick.AddListener(() => action?.Invoke());
        
        /// <summary>
        /// Explicit interface member that hands the interface the component's own transform.
        /// </summary>
        Transform IShopPageView.transform => base.transform;
    }
}
