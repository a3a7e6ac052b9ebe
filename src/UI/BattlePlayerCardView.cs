/*
 * Owns the player's hand of card objects and the single card sitting on the deck top, and lays the
 * hand out as a fan every frame. Cards are created by EnterToDeckTop, moved into handCardList by
 * EnterToHandCard or dropped by DiscardDeckTopCard, and removed and destroyed in Update once they
 * reach the Delete state. Update also marks the selected card, flags cards that can be
 * override-combined with it, enables the use command by comparing its cost with current mana, and
 * refreshes the description popup and draw order. Card events are forwarded to callbacks
 * registered through the On* methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Framework;
using Project.App.Battle;
using Project.Common;
using Project.Db;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
    /// <summary>
    /// プレイヤーのカード回りのView。
    /// </summary>
    public sealed class BattlePlayerCardView : MonoBehaviour
    {
        /// <summary>
        /// Cards left of the selection move this far left and cards right of it move this far
        /// right, leaving a gap around the selected card.
        /// </summary>
        private const float HandCardShiftVal = 50;

        [SerializeField] CardManager cardManager;
        [SerializeField] private ManaManager manaManager;
        [SerializeField] private BattleCard battleCardPrefab;
        [SerializeField] private BattleUnitDesciptView unitDescriptView;
        [SerializeField] private BattleCardCommandView cardCommandView;
        [SerializeField] private Transform deckTransform;
        [SerializeField] private Transform handCardTransform;
        [SerializeField] private Transform overrideTransform;
        /// <summary>
        /// Total angle in degrees that four or more cards span; smaller hands are spaced as if
        /// there were four, so they cover less of it.
        /// </summary>
        [SerializeField] private float fanCenterAngle = 75;
        [SerializeField] private Vector2 fanSetOffset = Vector2.zero;
        /// <summary>
        /// Fraction of a card's angle on the arc that becomes its z rotation, so cards tilt less
        /// than their place on the fan would suggest.
        /// </summary>
        [SerializeField] private float cardAngleCorrectVal = 0.125f;
        [SerializeField] private Image nextImage;

        /// <summary>
        /// Card drawn to the deck top but not yet in the hand; set to null once it moves to the
        /// hand or is discarded.
        /// </summary>
        private BattleCard deckTopCard;
        private List<BattleCard> handCardList = new List<BattleCard>();
        private List<BattleCard> playingEffectCardList = new List<BattleCard>();
        /// <summary>
        /// Card the description popup showed last, kept so the popup's entry animation plays only
        /// when the selection changes.
        /// </summary>
        private BattleCard prevCard;

        private Action<BattleCard> onUseCard;
        private Action<BattleCard> onActivateAutoOverride;
        private Action<BattleCard, BattleCard> onActivateManualOverride;

        /// <summary>
        /// Index into handCardList; it can be -1 or past the end, in which case SelectCard returns
        /// null.
        /// </summary>
        public int SelectCardIdx { get; private set; }
        public Transform OverrideButtonTrans => cardCommandView.OverrideButtonTrans;

        public BattleCard SelectCard
        {
            get
            {
                if (SelectCardIdx < 0 || handCardList.Count <= SelectCardIdx)
                {
                    return null;
                }

                return handCardList[SelectCardIdx];
            }
        }

        private void Awake()
        {
            BlackOut(false);
        }

        private void Update()
        {
            // 削除判定
            for (var i = 0; i < handCardList.Count; i++)
            {
                var card = handCardList[i];
                if (card.CurrentState == BattleCard.State.Delete)
                {
                    // The list is edited while it is walked forward, so i is stepped back after
                    // each removal to avoid skipping the card that slides into this slot.
                    handCardList.Remove(card);
                    Destroy(card.gameObject);
                    i--;

                    // Pulls the selection back into range: with 3 cards and index 2, removing one
                    // leaves 2 cards and the index becomes 1; removing the last card makes it -1,
                    // meaning nothing is selected.
                    if (handCardList.Count <= SelectCardIdx)
                    {
                        SelectCardIdx = handCardList.Count - 1;
                    }
                }
            }

            // 手札カードの配置
            var selectCard = SelectCard;
            var existOvrride = false;
            for (var i = 0; i < handCardList.Count; i++)
            {
                var card = handCardList[i];
                card.SetSelectState(i == SelectCardIdx);

                if (selectCard != null)
                {
                    // Each card, the selected one included, is checked against the selected card
                    // by the card manager and flagged as an override target when they can combine.
                    var isTargetOverride = cardManager.CheckOverrideCombine(card.BattleUnitData, selectCard.BattleUnitData);
                    // One matching card is enough to show the override command below.
                    existOvrride |= isTargetOverride;
                    card.SetTargetOverride(isTargetOverride);
                }
                else
                {
                    card.SetTargetOverride(false);
                }

                (var pos, var angle) = GetHandCardPositionAndEulerAngle(i, handCardList.Count);
                // Position and angle come from the card's slot in the fan, so the layout is
                // recomputed every frame from the current list order and selection.
                card.SetHandCardPosAndAngle(pos, angle);
            }

            var canUse = false;
            if (selectCard != null)
            {
                // Use is enabled only when the selected card's cost does not exceed current mana;
                // with no selection it stays disabled.
                canUse = selectCard.BattleUnitData.Cost <= manaManager.Mana;
            }

            cardCommandView.SetEnableCardUse(canUse);
            cardCommandView.SetActiveOverriedeCommand(existOvrride);
            UpdateUnitDescriptView();
            // Draw order is set after the layout pass, so a card being dragged ends up drawn on
            // top in the same frame.
            UpdateHandCardSibling();
        }

        /// <summary>
        /// ユニットの簡易情報の更新
        /// </summary>
        private void UpdateUnitDescriptView()
        {
            // 表示しない
            if (SelectCardIdx < 0 || handCardList.Count <= SelectCardIdx)
            {
                // With no valid selection both popups are hidden and prevCard is cleared, so the
                // next selected card plays the entry animation.
                unitDescriptView.gameObject.SetActive(false);
                cardCommandView.gameObject.SetActive(false);
                prevCard = null;
                return;
            }

            var selectCard = handCardList[SelectCardIdx];

            // 表示状態でない
            if (!selectCard.IsEnabledDiscriptView())
            {
                // prevCard is left as it is here, so if the same card becomes showable again its
                // entry animation is not replayed.
                unitDescriptView.gameObject.SetActive(false);
                cardCommandView.gameObject.SetActive(false);
                return;
            }

            // 表示中
            unitDescriptView.gameObject.SetActive(true);
            cardCommandView.gameObject.SetActive(true);
            unitDescriptView.SetLocalPosX(selectCard.DefaultPos.x);
            unitDescriptView.SetUnitData(selectCard.BattleUnitData);
            // PlayIn runs only when the selection differs from the card last shown.
            if (prevCard != selectCard)
            {
                unitDescriptView.PlayIn();
            }

            prevCard = selectCard;

            // Both the popup and the command view are aligned to the selected card's DefaultPos x.
            cardCommandView.SetLocalPosX(selectCard.DefaultPos.x);
        }

        private void UpdateHandCardSibling()
        {
            if (deckTopCard != null)
            {
                // The deck-top card goes first so it draws behind the hand.
                deckTopCard.transform.SetAsFirstSibling();
            }
            for (var i = 0; i < handCardList.Count; i++)
            {
                // Hand cards take sibling indices 1 to n in list order, so later cards in the list
                // draw over earlier ones.
                handCardList[i].transform.SetSiblingIndex(i + 1);
            }

            if (ExistDraggingHandCard())
            {
                // NOTE: インデックス自体は意味はないが、詰めるのも面倒なのでこうしておく。
                var card = handCardList.Find(x => x.CurrentState == BattleCard.State.Dragging);
                // A dragged card is moved to the end so it draws above everything else under the
                // same parent.
                card.transform.SetAsLastSibling();
            }
        }

        /// <summary>
        /// 山札の一番上のカードに入る
        /// </summary>
        public void EnterToDeckTop(BattleUnitData data)
        {
            // With null data any existing deck-top card is left untouched.
            if (data == null)
            {
                return;
            }

            var cardObj = Instantiate(battleCardPrefab.gameObject, handCardTransform);
            cardObj.SetActive(true);
            deckTopCard = cardObj.GetComponent<BattleCard>();
            deckTopCard.ApplyParam(data);
            deckTopCard.AttachCardImage(AssetLoader.I.GetSprite(data.CardImageRID));
            deckTopCard.SetManaManager(manaManager);
            deckTopCard.OnHoverMouseCursor(() =>
            {
                if (ExistDraggingHandCard())
                {
                    return;
                }

                var prevSelectCard = SelectCard;
                // Hovering selects the index the card manager gives for this card's data; the
                // cursor sound plays only when that gives a non-null selection different from the
                // previous one.
                SelectCardIdx = cardManager.GetCardIdx(data);
                if (SelectCard != null && SelectCard != prevSelectCard)
                {
                    SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMoveOnCard1));
                }
            });
            deckTopCard.OnUseCard(card => { onUseCard?.Invoke(card); });
            deckTopCard.OnActivateAutoOverride(card => { onActivateAutoOverride?.Invoke(card); });
            // The arguments are swapped when forwarded, so the registered callback receives
            // (targetCard, card).
            deckTopCard.OnActivateManualOverride((card, targetCard) => { onActivateManualOverride?.Invoke(targetCard, card); });
            // The card starts at the deck marker's world position and scale before its entry
            // coroutine runs.
            deckTopCard.transform.position = deckTransform.position;
            deckTopCard.transform.localScale = deckTransform.localScale;
            StartCoroutine(deckTopCard.EnterToDeckTop());
        }

        /// <summary>
        /// 山札の一番上のカードを手札に加える
        /// </summary>
        public void EnterToHandCard(BattleUnitData data, bool isPlayEffect)
        {
            if (deckTopCard == null)
            {
                return;
            }
            // When the data does not match the deck-top card's, nothing happens.
            if (deckTopCard.BattleUnitData != data)
            {
                return;
            }

            StartCoroutine(deckTopCard.EnterToHandCard(isPlayEffect));
            // The card joins the end of the hand list at once while its move animation runs in the
            // coroutine; clearing deckTopCard lets the next draw create a new deck-top card.
            handCardList.Add(deckTopCard);
            deckTopCard = null;
        }

        /// <summary>
        /// 山札の一番上のカードを捨てる（ここでは演出だけ）
        /// </summary>
        public void DiscardDeckTopCard(BattleUnitData data)
        {
            if (deckTopCard == null)
            {
                return;
            }
            if (deckTopCard.BattleUnitData != data)
            {
                return;
            }

            // Only the discard effect is started and the reference dropped; this method does not
            // destroy the card object.
            deckTopCard.PlayDiscardEffect(BattleCard.DiscartdEffectType.Normal);
            deckTopCard = null;
        }

        public bool ExistsDeckTopCard()
        {
            return deckTopCard != null;
        }

        public void PlayUseEffect(BattleUnitData data, BattleCard.UseEffectType effectType)
        {
            // Find returns the first hand card holding this data; when none does, no effect plays.
            var card = handCardList.Find(x => x.BattleUnitData == data);
            if (card == null)
            {
                return;
            }

            card.PlayUseEffect(effectType);
        }

        public void PlayDiscardEffect(BattleUnitData data, BattleCard.DiscartdEffectType effectType)
        {
            var card = handCardList.Find(x => x.BattleUnitData == data);
            if (card == null)
            {
                return;
            }

            card.PlayDiscardEffect(effectType);
        }

        public void PlayOverrideEffect(BattleUnitData deleteUnitData, BattleUnitData overrideUnitData, bool isAuto)
        {
            var deleteCard = handCardList.Find(x => x.BattleUnitData == deleteUnitData);
            var overrideCard = handCardList.Find(x => x.BattleUnitData == overrideUnitData);
            if (deleteCard == null || overrideCard == null)
            {
                return;
            }

            // The consumed card is reparented to overrideTransform before its effect starts,
            // taking it out from under the hand's layout parent.
            deleteCard.transform.SetParent(overrideTransform);
            deleteCard.PlayOverrideEffect(overrideCard, overrideTransform, isAuto);
        }

        public void MoveRightCursor()
        {
            if (ExistDraggingHandCard())
            {
                return;
            }

            SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMoveOnCard1));
            // Stepping past the last card wraps to index 0, so with 3 cards at index 2 moving
            // right gives 0; the sound plays even when the hand is empty.
            SelectCardIdx++;
            if (handCardList.Count <= SelectCardIdx)
            {
                SelectCardIdx = 0;
            }
        }

        public void MoveLeftCursor()
        {
            if (ExistDraggingHandCard())
            {
                return;
            }

            SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMoveOnCard1));
            // Stepping left from 0 wraps to the last index; with an empty hand this gives -1.
            SelectCardIdx--;
            if (SelectCardIdx < 0)
            {
                SelectCardIdx = handCardList.Count - 1;
            }
        }

        /// <summary>
        /// 山札のカードが使用入力待ち状態か
        /// </summary>
        public bool IsReadyDeckTopCard()
        {
            if (deckTopCard == null)
            {
                return false;
            }

            // True only while the card waits on the deck top in the WaitDeckTop state.
            return deckTopCard.CurrentState == BattleCard.State.WaitDeckTop;
        }

        /// <summary>
        /// 使用演出中のカードが存在するか
        /// </summary>
        public bool ExistsPlayingEffectCard()
        {
            // Only cards in the Use state count as playing the use effect.
            return handCardList.Any(x => x.CurrentState == BattleCard.State.Use);
        }

        public void SetSelectIdx(int idx)
        {
            // No range check is made; an out-of-range index simply makes SelectCard null.
            SelectCardIdx = idx;
        }

        /// <summary>
        /// ユニットIDから選択中のカードIDの変更
        /// </summary>
        /// <returns>指定のユニットIDが手札にあったか</returns>
        public bool SetSelectIdxFromUnitID(int unitId)
        {
            // When several hand cards share the unit ID, the first one in list order is selected.
            for (var i = 0; i < handCardList.Count; i++)
            {
                if (handCardList[i].BattleUnitData.ID == unitId)
                {
                    SetSelectIdx(i);
                    return true;
                }
            }

            return false;
        }

        public void InteractableCard(bool interactable)
        {
            for (var i = 0; i < handCardList.Count; i++)
            {
                handCardList[i].Interactable = interactable;
            }
        }

        public void InteractableCard(int unitId, bool interactable)
        {
            for (var i = 0; i < handCardList.Count; i++)
            {
                var card = handCardList[i];
                // Each card's Interactable is set from whether its unit ID matches, so the
                // matching cards are the only ones left interactable.
                card.Interactable = card.BattleUnitData.ID == unitId;
            }
        }

        /// <summary>
        /// 指定のユニットIDのカードを返す。
        /// </summary>
        public List<BattleCard> GetCardList(int unitId)
        {
            // Returns a new list with every matching hand card; empty when none match.
            return handCardList.FindAll(x => x.BattleUnitData.ID == unitId);
        }

        public void BlackOut(bool isBlackOut)
        {
            // The next-card image, every hand card, the deck-top card if any and the command view
            // are all switched together.
            nextImage.color = isBlackOut ? Color.gray : Color.white;

            foreach (var card in handCardList)
            {
                card.BlackOut(isBlackOut);
            }

            if (deckTopCard != null)
            {
                deckTopCard.BlackOut(isBlackOut);
            }

            cardCommandView.BlackOut(isBlackOut);
        }

        /// <summary>
        /// 手札カードの位置と回転を算出
        /// </summary>
        private (Vector3 pos, float angle) GetHandCardPositionAndEulerAngle(int idx, int handCardNum)
        {
            // A hand of fewer than four cards is laid out as if it had four, which also keeps a
            // single card from dividing by zero below.
            if (handCardNum < 4)
            {
                handCardNum = 4;
            }

            // Example with the default 75 degrees: four slots are 25 degrees apart, and after the
            // half-span shift below, slot 0 sits at -37.5 degrees and slot 3 at 37.5 degrees.
            var angle = fanCenterAngle / (handCardNum - 1) * idx * Mathf.Deg2Rad;
            angle -= fanCenterAngle / 2 * Mathf.Deg2Rad;
            // Vector2 multiplication is component-wise, so fanSetOffset scales the arc's x and y
            // separately and the cards follow an ellipse; slot 0 at -37.5 degrees gets a z
            // rotation of 37.5 × 0.125 = 4.6875 degrees.
            var pos = new Vector2(Mathf.Sin(angle), Mathf.Cos(angle)) * fanSetOffset;
            var rotZ = angle * -Mathf.Rad2Deg * cardAngleCorrectVal;

            // NOTE: 選択中のカードを少し浮き出たものにする。
            if (idx < SelectCardIdx)
            {
                // The selected card gets no shift; with index -1 every card shifts right, and with
                // an index past the end every card shifts left.
                pos.x -= HandCardShiftVal;
            }
            else if (SelectCardIdx < idx)
            {
                pos.x += HandCardShiftVal;
            }

            return (new Vector3(pos.x, pos.y, 0f), rotZ);
        }

        /// <summary>
        /// 動きがでてる手札カードが存在するか
        /// </summary>
        bool ExistMovingHandCard()
        {
            return handCardList.Any(x => x.CurrentState != BattleCard.State.WaitHandCard);
        }

        /// <summary>
        /// ドラッグしている手札カードが存在するか
        /// </summary>
        bool ExistDraggingHandCard()
        {
            return handCardList.Any(x => x.CurrentState == BattleCard.State.Dragging);
        }

        /// <summary>
        /// オーバライド演出中の手札カードが存在するか
        /// </summary>
        bool ExistOverrideingHandCard()
        {
            return handCardList.Any(x => x.CurrentState == BattleCard.State.Override);
        }

        public void OnUseCard(Action<BattleCard> action)
        {
            // Setting replaces any earlier callback, unlike the click methods below, which add
            // listeners.
            onUseCard = action;
        }

        public void OnActivateAutoOverride(Action<BattleCard> action)
        {
            onActivateAutoOverride = action;
        }

        public void OnActivateManualOverride(Action<BattleCard, BattleCard> action)
        {
            onActivateManualOverride = action;
        }

        public void OnClickUseButton(Action action)
        {
            // Click handlers are passed on to the command view, which adds them as button
            // listeners.
            cardCommandView.OnClickUseButton(action);
        }

        public void OnClickOverrideButton(Action action)
        {
            cardCommandView.OnClickOverrideButton(action);
        }
    }
}
