/*
 * Shows every master unit as a card in a NewUnitListView, sorted by ID. Units the save has not
 * unlocked are drawn as a plain background card with their info hidden. Selecting a card by cursor
 * or pointer plays a sound and highlights it, and clicking also forwards the card to the
 * OnClickCard listener. SelectNextUnit and SelectPrevUnit step through the cards with wrap-around,
 * skip locked units and then scroll to the chosen card.
 */
using System;
using System.Collections.Generic;
using Framework;
using Project.Common;
using Project.Data;
using Project.Db;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
    /// <summary>
    /// エピローグ画面のユニットカードビュー
    /// </summary>
    public sealed class ExtraUnitCardView : BaseAnimationView<int>
    {
        [SerializeField] private NewUnitListView unitListView;
        [SerializeField] private Button          backButton;
        [SerializeField] private Sprite          cardBgSprite;

        public UnitData SelectUnitData => unitListView.SelectUnit;

        private Action<SimpleUnitCard> onClickCard;

        protected override void OnInit()
        {
            // Init runs before Setup fills the list, and the selection starts at the first card.
            unitListView.Init(NewUnitListView.ExtraSortOrderList);

            unitListView.CurrentIdx = 0;
        }

        public override void Setup()
        {
            var masterUnitList = SingletonMonoBehaviour<DataManager>.I.MasterUnit.GetAll();
            var unitDataList   = new List<UnitData>();
            foreach (var masterUnit in masterUnitList)
            {
                // Each unit is built with unique id 1 and the player's current rank as its level,
                // so every card shows the same level.
                unitDataList.Add(new UnitData(masterUnit.ID, 1, SingletonMonoBehaviour<DataManager>.I.Cache.System.PlayerRank));
            }

            unitListView.ApplyParam(unitDataList);

            // 影
            foreach (var card in unitListView.CardList)
            {
                // Locked cards keep their unit data but show cardBgSprite with the info area
                // hidden.
                if (!SingletonMonoBehaviour<DataManager>.I.Cache.System.IsUnlockUnit(card.UnitData.ID, 0))
                {
                    card.AttachCardImage(cardBgSprite);
                    card.SetActiveInfo(false);
                }
            }

            // Sorting comes after the lock pass, which works on the cards directly and so does not
            // depend on their order.
            unitListView.Sort(NewUnitListView.SortType.ID);

            unitListView.OnSelectCard(card =>
            {
                SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMoveOnCard2));
                unitListView.SelectCard(card);
            });

            unitListView.OnClickCard(card =>
            {
                unitListView.SelectCard(card);
                onClickCard?.Invoke(card);
            });
        }

        public void SetSelectIdx(int idx)
        {
            unitListView.SetSelectIdx(idx);
        }

        public void SelectNextUnit()
        {
            var tempIdx = unitListView.CurrentIdx;
            SimpleUnitCard card;
            // Wraps past the last card to 0 and keeps going until an unlocked card is found. For
            // example, with 5 cards, current 3, and cards 4 and 0 locked, it tries 4, wraps to 0
            // and stops at 1. At least one card must be unlocked for the loop to end; if only the
            // current card is, the loop comes back to it.
            do
            {
                tempIdx++;
                if (tempIdx >= unitListView.CardList.Count)
                {
                    tempIdx = 0;
                }

                card = unitListView.CardList[tempIdx];
            } while (!SingletonMonoBehaviour<DataManager>.I.Cache.System.IsUnlockUnit(card.UnitData.ID, 0));

            unitListView.SetSelectIdx(tempIdx);
            unitListView.FocusSelectCard();
        }

        public void SelectPrevUnit()
        {
            var tempIdx = unitListView.CurrentIdx;
            SimpleUnitCard card;
            do
            {
                // Mirror of SelectNextUnit: stepping below 0 wraps to the last card, and locked
                // cards are skipped.
                tempIdx--;
                if (tempIdx < 0)
                {
                    tempIdx = unitListView.CardList.Count - 1;
                }

                card = unitListView.CardList[tempIdx];
            } while (!SingletonMonoBehaviour<DataManager>.I.Cache.System.IsUnlockUnit(card.UnitData.ID, 0));

            unitListView.SetSelectIdx(tempIdx);
            unitListView.FocusSelectCard();
        }

        public void ChangeSort()
        {
            unitListView.ChangeNextSort();
        }

        public void MoveHorizontalCursor(bool isLeft)
        {
            // The sound plays on every call, whether or not the list cursor actually moves.
            SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMoveOnCard2));

            unitListView.MoveHorizontalCursor(isLeft);
        }

        public void MoveVerticalCursor(bool isUp)
        {
            SingletonMonoBehaviour<SoundManager>.I.PlayOnShotSe(SingletonMonoBehaviour<DataManager>.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMoveOnCard2));
            unitListView.MoveVerticalCursor(isUp);
        }

        public void OnClickBackButton(Action action)
        {
            backButton.onClick.AddListener(() => action?.Invoke());
        }

        /// <summary>
        /// Replaces any earlier handler, while the back button gets one more listener per call.
        /// </summary>
        public void OnClickCard(Action<SimpleUnitCard> action)
        {
            onClickCard = action;
        }
    }
}
