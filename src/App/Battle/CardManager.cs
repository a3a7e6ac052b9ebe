/*
 * Runs the player's card cycle in battle: a deck built once at setup, a hand filled by timed
 * draws, and a discard pile that goes back into the deck whenever the deck runs dry. Setup or
 * SetupTutorial fills the deck, and Resume must then be called, because the component starts
 * paused and Update does nothing while paused. Other battle code can queue extra draws, play or
 * trash cards, merge two same-ID cards by override, and register per-card cost additions. Those
 * cost additions are re-applied to the hand and the next draw. Every hand change is mirrored to
 * the card view, which also decides when the next draw may happen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Project.Data;
using Framework;
using Project.Common;
using Project.UI;
using Project.Db;

namespace Project.App.Battle
{
    public sealed class CardManager : MonoBehaviour
    {
        /// <summary>
        /// 手札最大数（増やしたい場合ここの値を変更）
        /// </summary>
        public const int DefaultHandUnitNum = 4;


        /// <summary>
        /// 手札上限数（超えたカードは捨てる）
        /// </summary>
        private const int StockHandUnitNum = 10;


        /// <summary>
        /// Reads through to the deck on every access, so it changes after each draw and after a
        /// refresh; code here checks it for null before use.
        /// </summary>
        public BattleUnitData NextDrawUnit { get { return DeckData.NextDrawUnit; } }
        public int HandUnitNum { get { return HandUnitList.Count; } }
        public BattleDeckData DeckData { get; private set; } = new BattleDeckData();
        public List<BattleUnitData> HandUnitList { get; private set; } = new List<BattleUnitData>();
        public List<BattleUnitData> DiscardUnitList { get; private set; } = new List<BattleUnitData>();

        /// <summary>
        /// Accumulated extra cost keyed by a card's UniqueID rather than by reference, so the
        /// amount still applies after a discarded card is rebuilt as a new instance.
        /// </summary>
        private Dictionary<int, int> costAdditionUnitList = new Dictionary<int, int>();

        [SerializeField] private BattlePlayerCardView playerCardView;

        /// <summary>
        /// Starts true, so no drawing or deck refill happens until Resume is called.
        /// </summary>
        private bool isPause = true;
        /// <summary>
        /// Draws that take priority over refilling the hand; they are taken even when the hand
        /// already holds DefaultHandUnitNum or more cards.
        /// </summary>
        private int stackCardNum;
        /// <summary>
        /// Draws taken only once the hand is at its default size and no stacked draws remain.
        /// </summary>
        private int defaultOverStackCardNum;
        /// <summary>
        /// Number of upcoming draws that should play the enter effect; each Draw uses up one,
        /// whichever queue triggered it.
        /// </summary>
        private int playEffectCardNum;
        /// <summary>
        /// Seconds left before another draw may happen. It is reset to DrawWaitTime after each draw
        /// and counted down in unscaled time, so a slowed time scale does not stall it.
        /// </summary>
        private float drawWaitReaminTime;

        const float DrawWaitTime = 0.15f;

        public void Setup(BattleDeckCacheData deck)
        {
            // デッキ作成
            foreach (var unit in deck.UnitList)
            {
                // Each deck card is a fresh battle instance that starts without override.
                DeckData.Add(new BattleUnitData(unit.ID, unit.UniqueID, unit.Level, false));
            }

            // シャッフル
            DeckData.Shuffle();
        }

        public void SetupTutorial()
        {
            var deck = SingletonMonoBehaviour<DataManager>.I.MasterDeck.GetTutorialData();
            for( int i=0; i<deck.Count; i++)
            {
                var unit = deck[i];
                // The tutorial deck keeps master order with no shuffle, and unique IDs are
                // numbered from 1 in that order, so the third card gets UniqueID 3.
                DeckData.Add(new BattleUnitData(unit.UnitID, i+1, unit.Level, false));
            }
        }


        private void Update()
        {
            if (isPause) { return; }

            // With the deck empty, the discard pile is returned to it; if the pile is empty too,
            // Refresh returns without changing anything.
            if (DeckData.RemainCount <= 0)
            {
                Refresh();
            }

            // Keeps the view's deck-top card in step with the real next draw; a card is entered
            // only when the view shows none.
            if (NextDrawUnit != null && !playerCardView.ExistsDeckTopCard())
            {
                playerCardView.EnterToDeckTop(NextDrawUnit);
            }

            // Clamping keeps the timer within 0..0.15, so a long frame cannot drive it negative.
            drawWaitReaminTime = Mathf.Clamp(drawWaitReaminTime - Time.unscaledDeltaTime, 0, DrawWaitTime);

            if (0 < drawWaitReaminTime) { return; }

            // デッキトップのカード位置調整待ち
            if (!playerCardView.IsReadyDeckTopCard()) { return; }

            // スタックしたカードの再生待ち
            if (playerCardView.ExistsPlayingEffectCard()) { return; }

            // At most one draw happens per wait period, in this order: stacked draws, then topping
            // the hand up to DefaultHandUnitNum, then overflow draws. Example: with 3 cards in
            // hand and 2 stacked, two stacked draws give 5 cards, and nothing more is drawn unless
            // overflow draws are queued.
            if (0 < stackCardNum)
            {
                DrawStackCard();
            }
            else if (HandUnitList.Count < DefaultHandUnitNum)
            {
                Draw();
            }
            else if (0 < defaultOverStackCardNum)
            {
                DrawDefaultOverStackCard();
            }
        }

        public void Pause()
        {
            isPause = true;
        }

        public void Resume()
        {
            isPause = false;
        }

        /// <summary>
        /// ドロー待ちカード数を追加
        /// </summary>
        public void AddStackCard(int num, bool isPlayEnterEffect)
        {
            // Counts add up, so two calls of 1 queue two draws; with the effect flag set, that
            // many of the next draws also play the enter effect.
            stackCardNum += num;
            if (!isPlayEnterEffect) { return; }
            playEffectCardNum += num;
        }


        /// <summary>
        /// 手札があふれた時のドロー待ちカード数を追加
        /// </summary>
        public void AddDefaultOverStackCard(int num)
        {
            defaultOverStackCardNum += num;
        }

        public void Use(BattleUnitData unit, BattleCard.UseEffectType effectType)
        {
            playerCardView.PlayUseEffect(unit, effectType);
            // Removal is by reference, and the discard pile receives a rebuilt copy rather than
            // this object.
            HandUnitList.Remove(unit);
            Discard(unit);
        }

        public void Trash(BattleUnitData unit, BattleCard.DiscartdEffectType effectType)
        {
            playerCardView.PlayDiscardEffect(unit, effectType);
            HandUnitList.Remove(unit);
            Discard(unit);
        }


        /// <summary>
        /// Two cards may merge only if both exist, neither is already overridden, they are
        /// different instances and they share an ID; membership in the hand is not checked here.
        /// </summary>
        public bool CheckOverrideCombine(BattleUnitData baseUnitA, BattleUnitData baseUnitB)
        {
            if (baseUnitA == null || baseUnitB == null) { return false; }
            if (baseUnitA.IsOverride || baseUnitB.IsOverride) { return false; }
            if (baseUnitA == baseUnitB) { return false; }
            if (baseUnitA.ID != baseUnitB.ID) { return false; }
            return true;
        }


        public bool AutoOverride(BattleUnitData unit)
        {
            if (!ExistsUnit(unit)) { return false; }

            if (unit.IsOverride) { return false; }

            // Candidates are the other non-overridden hand cards with the same ID. After an
            // ascending level sort the lowest-level one is chosen, so levels 3, 1 and 2 pick the
            // level 1 card.
            var targetList = HandUnitList.FindAll(x => x.ID == unit.ID && x != unit && !x.IsOverride);

            if (targetList.Count <= 0) { return false; }

            targetList.Sort((x, y) => (x.Level - y.Level));

            var overrideUnit = targetList[0];

            // The played card is passed first, so it is the card that stays and the chosen
            // candidate is consumed.
            Override(unit, overrideUnit, true);

            return true;
        }


        public bool ManualOverride(BattleUnitData unitA, BattleUnitData unitB)
        {
            if (!CheckOverrideCombine(unitA, unitB)) { return false; }

            Override(unitA, unitB, false);

            return true;
        }

        public void RegisterCostAdditionUnit(int uniqueId, int cost)
        {
            // Costs accumulate per UniqueID, so registering 2 and then 1 for the same card gives
            // an extra cost of 3; the total is pushed to the hand and the next draw straight away.
            if (!costAdditionUnitList.ContainsKey(uniqueId))
            {
                costAdditionUnitList.Add(uniqueId, 0);
            }
            costAdditionUnitList[uniqueId] += cost;

            RefrectAdditionCost();
        }


        public bool ExistsUnit(BattleUnitData unit)
        {
            // Matches by reference, so a rebuilt copy of the same card is not found.
            return HandUnitList.Exists(x => x == unit);
        }

        public bool ExistsUnit(int unitId)
        {
            return HandUnitList.Exists(x => x.ID == unitId);
        }


        public bool ExistsOtherAbilityUnit(int abilityId)
        {
            return HandUnitList.Exists(x => x.OtherAbilityID == abilityId);
        }

        /// <summary>
        /// Returns the hand position of this exact instance, or -1 when it is not in the hand.
        /// </summary>
        public int GetCardIdx(BattleUnitData unit)
        {
            for(int i=0; i<HandUnitList.Count; i++)
            {
                if (HandUnitList[i] == unit) { return i; }
            }
            return -1;
        }


        /// <summary>
        /// カードをドロー
        /// </summary>
        private void Draw()
        {
            // The flag is read before the counter drops, so with playEffectCardNum at 1 this draw
            // plays the effect and the next does not; the counter never goes below 0.
            var isPlayEnterEffect = 0 < playEffectCardNum;

            playEffectCardNum = Mathf.Clamp(playEffectCardNum - 1, 0, int.MaxValue);

            var ret = DeckData.Draw();

            // When the deck yields nothing, no sound plays, but the wait timer below is still
            // reset and the calling counter is still decremented.
            if (ret != null)
            {
                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CardDraw));

                // Stacked draws can push the hand past DefaultHandUnitNum, up to StockHandUnitNum;
                // at 10 cards the drawn card goes straight to the discard pile.
                if (HandUnitNum < StockHandUnitNum)
                {
                    // 手札への追加を演出
                    HandUnitList.Add(ret);
                    // Re-applied after the add so that the new card receives any cost registered
                    // for its UniqueID.
                    RefrectAdditionCost();
                    playerCardView.EnterToHandCard(ret, isPlayEnterEffect);
                }
                else
                {
                    // 溢れたカードは捨てる
                    Discard(ret);
                    // 捨てたことを演出
                    playerCardView.DiscardDeckTopCard(ret);
                }
            }

            drawWaitReaminTime = DrawWaitTime;
        }


        private void DrawStackCard()
        {
            Draw();
            stackCardNum--;
        }


        private void DrawDefaultOverStackCard()
        {
            Draw();
            defaultOverStackCardNum--;
        }

        private void Refresh()
        {
            // 捨て札がなければスルー
            if (DiscardUnitList.Count <= 0) { return; }

            Debug.Log("デッキリロード");

            // 使用していたカードをデックに戻す
            foreach (var data in DiscardUnitList)
            {
                // Cards return in pile order, and nothing in this method shuffles them.
                DeckData.Add(data);
            }

            // ユニット情報をクリア
            DiscardUnitList.Clear();

            // Cost is re-applied because the deck top, and with it NextDrawUnit, may have changed.
            RefrectAdditionCost();
        }

        /// <summary>
        /// Besides leaving the hand, any discard copies sharing the card's UniqueID are dropped, so
        /// a consumed card does not come back when the deck refills.
        /// </summary>
        private void Remove(BattleUnitData unit)
        {
            HandUnitList.Remove(unit);
            DiscardUnitList.RemoveAll(x => x.UniqueID == unit.UniqueID);
        }

        private void Discard(BattleUnitData unit)
        {
            // The stored card is a new instance built from ID, UniqueID and InitLevel with
            // override off, so gained levels and override state are lost once it returns to the
            // deck.
            DiscardUnitList.Add(new BattleUnitData(unit.ID, unit.UniqueID, unit.InitLevel, false));
        }

        /// <summary>
        /// baseUnitA always stays and baseUnitB is always consumed; when A has the lower level it
        /// first calls Copy with B. The effect plays before removal, and the kept card is then
        /// marked by Override.
        /// </summary>
        private void Override(BattleUnitData baseUnitA, BattleUnitData baseUnitB, bool isAuto)
        {
            BattleUnitData ingredient = null;
            BattleUnitData overrideUnit = null;

            // 現時点で進化した際にレベルアップしてレベルが上がる可能性が少ない方をingredientとする.
            if (baseUnitA.Level < baseUnitB.Level)
            {
                baseUnitA.Copy(baseUnitB);
                ingredient = baseUnitB;
                overrideUnit = baseUnitA;
            }
            else
            {
                ingredient = baseUnitB;
                overrideUnit = baseUnitA;
            }

            playerCardView.PlayOverrideEffect(ingredient, overrideUnit, isAuto);

            Remove(ingredient);

            overrideUnit.Override();
        }


        private void RefrectAdditionCost()
        {
            // Only hand cards and the current deck top receive their cost here; other deck cards
            // get theirs when a later call finds them in one of those places, and cards without an
            // entry are left untouched.
            foreach(var unit in HandUnitList)
            {
                if (costAdditionUnitList.ContainsKey(unit.UniqueID))
                {
                    unit.SetAdditionalCost(costAdditionUnitList[unit.UniqueID]);
                }
            }


            if (NextDrawUnit != null)
            {
                if (costAdditionUnitList.ContainsKey(NextDrawUnit.UniqueID))
                {
                    NextDrawUnit.SetAdditionalCost(costAdditionUnitList[NextDrawUnit.UniqueID]);
                }
            }

        }
    }
}
