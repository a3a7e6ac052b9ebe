/*
 * Shows the units offered by a reward as a row of cards. The player moves a cursor over them by
 * input or mouse hover, and the selected card is mirrored in a detail view. The chosen index is
 * reported through OnDecidedUnit, and a refusal through OnDiscard. Cards are pooled:
 * instantiateCardList holds every card created so far, while cardList holds only those shown for
 * the current reward, so ApplyParam reuses, creates or hides cards as needed. SetSelectCardIdx is
 * the one place that updates the cursor index, the card highlights and the detail view together.
 */
using Framework;
using Project.Common;
using Project.Component;
using Project.Data;
using Project.Db;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
    /// <summary>
    /// 報酬ーユニット選択一覧用View
    /// </summary>
    public sealed class RewardUnitSelectView : BaseAnimationView<(RewardData, int)>
    {
        /// <summary>
        /// Starting cursor index when three or more cards are shown, and the index OnStart applies.
        /// </summary>
        private const int DefaultCardCursordx = 1;
        public RewardData RewardData { get; private set; }
        /// <summary>
        /// 現在選択しているカードのインデックス
        /// </summary>
        public int CurrentCursorIdx => cursor.CurrentIdx;
        /// <summary>
        /// 現在選択しているカードのTransform
        /// </summary>
        public Transform SelectCardTransform => cardList[CurrentCursorIdx].transform;

        [SerializeField] private SimpleUnitCard cardPrefab;
        [SerializeField] private Text titleText;
        [SerializeField] private Transform cardRoot;
        [SerializeField] private MoveableCursor cursor;
        [SerializeField] private NewUnitDetailView detailView;
        [SerializeField] private Button discardButton;
        [SerializeField] private Text discardButtonText;

        /// <summary>
        /// The visible cards in display order; positions in this list are the indices that the
        /// cursor and OnDecidedUnit use.
        /// </summary>
        private List<SimpleUnitCard> cardList = new List<SimpleUnitCard>();
        /// <summary>
        /// The pool of every card created by this view, shown or hidden.
        /// </summary>
        private List<SimpleUnitCard> instantiateCardList = new List<SimpleUnitCard>();
        /// <summary>
        /// Receives a position in cardList, not a unit id.
        /// </summary>
        private Action<int> onDecidedUnit;

        protected override void OnInit()
        {
            this.cardPrefab.gameObject.SetActive(false);
        }

        public override void Setup()
        {
            // テキストセット
            SingletonMonoBehaviour<TextManager>.I.AttachText(titleText, SingletonMonoBehaviour<DataManager>.I.MasterCommonText.Get(MasterCommonTextConst.ROW.RewardCardChoice), TextManager.FontType.Common);
            SingletonMonoBehaviour<TextManager>.I.AttachText(discardButtonText, SingletonMonoBehaviour<DataManager>.I.MasterCommonText.Get(MasterCommonTextConst.ROW.RewardNotObtainCard), TextManager.FontType.Special);

        }

        public override void ApplyParam((RewardData, int) param)
        {
            RewardData = param.Item1;

            // いったんすべて非表示にする
            foreach (var card in this.cardList)
            {
                card.gameObject.SetActive(false);
            }

            // Emptied before the rebuild, because the hover and click handlers look up a card's
            // position in this list when the event fires.
            this.cardList.Clear();

            // 表示分 UI を生成する
            var generateCount = param.Item1.UnitList.Count - this.instantiateCardList.Count;

            // 生成数が足りない場合
            if (0 < generateCount)
            {
                for (int generateLoopIndex = 0; generateLoopIndex < generateCount; generateLoopIndex++)
                {
                    var obj = GameObject.Instantiate(cardPrefab.gameObject, cardRoot);
                    this.instantiateCardList.Add(obj.GetComponent<SimpleUnitCard>());
                }
            }

            var unitMasterIdList = param.Item1.UnitList;

            for (int i = 0; i < this.instantiateCardList.Count; i++)
            {
                var card = this.instantiateCardList[i];

                // 余った場合は非表示にしておく
                if (unitMasterIdList.Count <= i)
                {
                    card.gameObject.SetActive(false);
                    continue;
                }

                // Each card's UnitData gets the unit id from the list, 0, and the tuple's second
                // value.
                var unitData = new UnitData(unitMasterIdList[i], 0, param.Item2);
                card.ApplyParam(unitData);
                card.AttachCardImage(SingletonMonoBehaviour<AssetLoader>.I.GetSprite(unitData.CardImageRID));

                this.cardList.Add(card);
                card.gameObject.SetActive(true);

                // マウスオンした処理をセット
                card.OnHoverMouseCursor(() =>
                {
                    // The position is found when the event fires, so it matches cardList even
                    // after the list is rebuilt.
                    SetSelectCardIdx(this.cardList.FindIndex(x => x == card));
                });

                card.OnClick(() =>
                {
                    SetSelectCardIdx(this.cardList.FindIndex(x => x == card));
                    // The click first moves the selection to this card, so the reported index is
                    // the clicked card's position.
                    this.onDecidedUnit?.Invoke(this.cursor.CurrentIdx);
                });
            }

            cursor.Setup(cardList.Count);
            // Fewer than three units start on the first card (two units give index 0); otherwise
            // the cursor starts on index 1.
            int changeCursorIdx = param.Item1.UnitList.Count < 3 ? 0 : DefaultCardCursordx;
            SetSelectCardIdx(changeCursorIdx);
        }

        /// <summary>
        /// カーソルを動かす
        /// </summary>
        /// <param name="isLeft">左向きか</param>
        public void MoveCursor(bool isLeft)
        {
            if (isLeft)
            {
                this.cursor.MovePrev();
            }
            else
            {
                this.cursor.MoveNext();
            }

            // The cursor component moves first, and its resulting index is then applied to the
            // highlights and the detail view.
            SetSelectCardIdx(this.cursor.CurrentIdx);
        }

        private void SetSelectCardIdx(int idx)
        {
            // An index past the end falls back to 0; with one card, index 1 becomes 0. An empty
            // cardList still throws at the detail lookup below.
            if (this.cardList.Count <= idx)
            {
                idx = 0;
            }

            this.cursor.CurrentIdx = idx;

            // 操作不可能時は音鳴らさない
            if (Interactable)
            {
                SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CursorMoveOnCard1));
            }

            // 現在の選択状態を変える
            for (int i = 0; i < this.cardList.Count; i++)
            {
                // Exactly one card is marked selected, the one at the cursor index.
                this.cardList[i].SetSelectState(i == this.cursor.CurrentIdx);
            }

            this.detailView.ApplyUnitData(this.cardList[this.cursor.CurrentIdx].UnitData, false);
        }

        protected override void OnStart()
        {
            // Applies index 1 whatever the count; with a single card the bounds check turns it
            // into 0.
            SetSelectCardIdx((DefaultCardCursordx));
            base.OnStart();
        }

        public void OnDecidedUnit(Action<int> action)
        {
            this.onDecidedUnit = action;
        }

        public void OnDiscard(Action action)
        {
            // AddListener accumulates, so each call adds another listener and all of them run on a
            // click.
            this.discardButton.onClick.AddListener(() =>
            {
                action?.Invoke();
            });
        }
    }
}
