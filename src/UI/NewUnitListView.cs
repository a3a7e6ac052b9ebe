/*
 * Shows a scrollable grid of unit cards and pools the card and blank objects so that repeated
 * refreshes reuse instances. Init stores the cycle of sort types and has to run before ApplyParam.
 * ApplyParam rebinds pooled cards to the given units, applies the first sort in the cycle, sizes
 * the grid cursor and pads the grid with blank slots. The selection is the grid cursor's index
 * into CardList. Cursor moves, sort changes and card selection all end in SetSelectIdx, which
 * highlights at most one card. Hover and click events on a card are forwarded to the handlers set
 * through OnSelectCard and OnClickCard.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Project.Data;
using UnityEngine;
using UnityEngine.UI;
using Project.Common;
using Project.Component;
using Project.Define;
using Project.Db;

namespace Project.UI
{
    public sealed class NewUnitListView : MonoBehaviour
    {
        /// <summary>
        /// Sort keys cycled by ChangeNextSort. None has no case in Sort, so it keeps the current
        /// order and passes ParamType.None to every card.
        /// </summary>
        public enum SortType
        {
            None,
            ID,
            Cost,
            RangeType,
            Level,
            Rarity,
            Life,
            Power
        }

        /// <summary>
        /// ApplyParam applies the first entry on every refresh, so a list built from this one opens
        /// sorted by level, highest first.
        /// </summary>
        public static readonly List<SortType> CommonSortOrderList = new List<SortType>()
        {
            SortType.Level,
            SortType.ID,
            SortType.Cost,
            SortType.RangeType,
            SortType.Rarity,
            SortType.Life,
            SortType.Power,
        };

        /// <summary>
        /// The same cycle without Level, so a list using it opens sorted by ID.
        /// </summary>
        public static readonly List<SortType> ExtraSortOrderList = new List<SortType>()
        {
            SortType.ID,
            SortType.Cost,
            SortType.RangeType,
            SortType.Rarity,
            SortType.Life,
            SortType.Power,
        };

        [SerializeField] private Text sortText = null;
        [SerializeField] private SimpleUnitCard cardPrefab = null;
        [SerializeField] private GameObject blankPrefab = null;

        [SerializeField] private ScrollRect scrollRect = null;
        [SerializeField] protected SelectContentFocusScroll focusScroll = null;
        [SerializeField] private GridMoveableCursor gridCursor = null;

        [SerializeField] private GameObject cardCountObj = null;
        [SerializeField] private Text cardNumText = null;
        [SerializeField] private Text cardMaxText = null;

        [SerializeField] private Button sortButton = null;

        /// <summary>
        /// Active cards in display order. Sort replaces this with a new list object, so a reference
        /// taken earlier keeps the old order.
        /// </summary>
        public List<SimpleUnitCard> CardList { get; private set; } = new List<SimpleUnitCard>();
        /// <summary>
        /// Pool of every card ever instantiated. It only grows, and entries beyond the current unit
        /// count are hidden, not destroyed.
        /// </summary>
        private List<SimpleUnitCard> instantiateCardList = new List<SimpleUnitCard>();
        /// <summary>
        /// Pool of blank slot objects, grown the same way as the card pool.
        /// </summary>
        private List<GameObject> instantiateBlankList = new List<GameObject>();


        /// <summary>
        /// The card lambdas read this field when an event fires, not when they are wired, so
        /// replacing it takes effect without another ApplyParam.
        /// </summary>
        private System.Action<SimpleUnitCard> onSelectCard = null;
        private System.Action<SimpleUnitCard> onClickCard = null;

        /// <summary>
        /// Position in sortOrderList; reset to 0 on every ApplyParam and wrapped around by
        /// ChangeNextSort.
        /// </summary>
        private int sortOrderIdx = 0;
        private List<SortType> sortOrderList = null;

        private int cardMax = 0;

        /// <summary>
        /// Reads and writes go straight to the grid cursor, which owns the selection index.
        /// </summary>
        public int CurrentIdx
        {
            get => gridCursor.CurrentIdx;
            set => gridCursor.CurrentIdx = value;
        }

        /// <summary>
        /// Returns null when the cursor index lies outside CardList, such as -1 after a selection
        /// in an empty list.
        /// </summary>
        public UnitData SelectUnit
        {
            get
            {
                if (0 <= CurrentIdx && CurrentIdx < CardList.Count)
                {
                    return CardList[CurrentIdx].UnitData;
                }

                return null;
            }
        }

        /// <summary>
        /// The list reference is stored, not copied. The prefabs are hidden because they also serve
        /// as the clone templates under the same parent. Calling Init again adds a second listener
        /// to the sort button.
        /// </summary>
        public void Init(List<SortType> sortOrderList)
        {
            this.sortOrderList = sortOrderList;

            cardPrefab.gameObject.SetActive(false);

            if (blankPrefab != null)
            {
                blankPrefab.gameObject.SetActive(false);
            }

            if (sortButton != null)
            {
                sortButton.onClick.AddListener(() => { ChangeNextSort(); });
            }
        }

        /// <summary>
        /// Rebuilds the visible list from unitList. With 5 pooled cards and 3 units, no cards are
        /// created, cards 0 to 2 are bound and shown, and cards 3 and 4 are hidden; with 7 units, 2
        /// more cards are cloned first.
        /// </summary>
        public void ApplyParam(List<UnitData> unitList)
        {
            // 一旦すべての操作を停止
            foreach (var card in CardList)
            {
                card.gameObject.SetActive(false);
            }

            CardList.Clear();

            // 不足分カードを生成
            {
                // Negative when the pool is already larger than needed, in which case the check
                // below creates nothing.
                var insertNum = unitList.Count - instantiateCardList.Count;

                if (0 < insertNum)
                {
                    for (var i = 0; i < insertNum; i++)
                    {
                        var instantiateObj = Instantiate(cardPrefab.gameObject, cardPrefab.transform.parent);
                        instantiateCardList.Add(instantiateObj.GetComponent<SimpleUnitCard>());
                    }
                }
            }

            // 情報を設定
            for (var i = 0; i < instantiateCardList.Count; i++)
            {
                // カードコンポーネント取得
                var card = instantiateCardList[i];

                // ユニットリスト最大数以降は非表示
                if (unitList.Count <= i)
                {
                    card.gameObject.SetActive(false);
                    continue;
                }

                // ユニット情報を取得し、情報を反映していく
                var unitData = unitList[i];
                card.ApplyParam(unitData);


                card.AttachCardImage(AssetLoader.I.GetSprite(unitData.CardImageRID));
              

                // Only bound cards are added, so afterwards CardList.Count equals unitList.Count.
                CardList.Add(card);
                card.gameObject.SetActive(true);


                // カードの選択を行った際に、設定するアクション
                card.OnHoverMouseCursor(() => { onSelectCard?.Invoke(card); });

                //　カードクリック時、設定するアクション
                card.OnClick(() => { onClickCard?.Invoke(card); });
            }

            // ユニットレベルでの初期ソート
            sortOrderIdx = 0;
            // Sorting runs before the cursor setup and the blank pass, so cards take sibling
            // indices 0 to Count-1 and the blanks are then moved after them.
            Sort(sortOrderList[sortOrderIdx]);
            gridCursor.Setup(CardList.Count);

            // ブランク設定
            if (blankPrefab != null)
            {
                // Blanks fill the deck up to DeckNumMax. With 3 pooled blanks and a blankNum of 2,
                // the first two show and the third is hidden. If there are more units than
                // DeckNumMax, blankNum is negative and every blank is hidden.
                var blankNum = GameConfig.DeckNumMax - unitList.Count;
                var insertNum = blankNum - instantiateBlankList.Count;

                if (insertNum > 0)
                {
                    for (var i = 0; i < insertNum; i++)
                    {
                        instantiateBlankList.Add(Instantiate(blankPrefab, blankPrefab.transform.parent));
                    }
                }

                for (var i = 0; i < instantiateBlankList.Count; i++)
                {
                    instantiateBlankList[i].SetActive(i < blankNum);
                    // Moving each blank to the last sibling keeps all blanks after the cards that
                    // Sort placed first.
                    instantiateBlankList[i].transform.SetAsLastSibling();
                }
            }

            // 所持数変更
            if (cardNumText != null)
            {
                cardNumText.text = CardList.Count.ToString();
            }
        }

        public void ApplyCardMax(int max)
        {
            cardMax = max;

            if (cardMaxText == null) return;
            cardMaxText.text = max.ToString();
        }

        public void SetActiveCardCount(bool isActive)
        {
            if (cardCountObj == null) return;
            cardCountObj.SetActive(isActive);
        }

        /// <summary>
        /// Any out-of-range index, including -1, snaps to the last card. With 4 cards, both 7 and
        /// -1 select index 3; with no cards the index becomes -1 and no card is highlighted.
        /// </summary>
        public void SetSelectIdx(int idx)
        {
            if (idx < 0 || CardList.Count <= idx)
            {
                idx = CardList.Count - 1;
            }

            gridCursor.CurrentIdx = idx;

            for (var i = 0; i < CardList.Count; i++)
            {
                CardList[i].SetSelectState(i == idx);
            }
        }

        public void SelectCard(SimpleUnitCard card)
        {
            // FindIndex gives -1 for a card that is not in CardList, and SetSelectIdx turns that
            // into the last card.
            var idx = CardList.FindIndex(x => x == card);
            SetSelectIdx(idx);
        }

        public void MoveVerticalCursor(bool isUp)
        {
            // カーソル移動
            gridCursor.MoveVertical(isUp);
            // Brings the highlight in line with wherever the grid cursor landed.
            SetSelectIdx(gridCursor.CurrentIdx);

            FocusSelectCard();
        }

        /// <summary>
        /// Passes !isLeft to the grid cursor, so its flag has the opposite sense to isLeft. After
        /// that it re-highlights and scrolls the same way as the vertical move.
        /// </summary>
        public void MoveHorizontalCursor(bool isLeft)
        {
            // カーソル移動
            gridCursor.MoveHorizontal(!isLeft);
            SetSelectIdx(gridCursor.CurrentIdx);

            FocusSelectCard();
        }

        public void FocusSelectCard()
        {
            // Returns early for an empty list or a cursor at -1, before any indexing.
            if (gridCursor.CurrentIdx < 0 || CardList.Count <= gridCursor.CurrentIdx) return;

            // カーソル位置にフォーカス
            focusScroll.Focus(CardList[gridCursor.CurrentIdx].transform as RectTransform, 0.25f);
        }

        /// <summary>
        /// Steps through the sort cycle and wraps around; with ExtraSortOrderList, index 5 (Power)
        /// wraps to 0 (ID). The selection keeps its index rather than its unit, so after the
        /// re-sort a different card may be highlighted.
        /// </summary>
        public void ChangeNextSort()
        {
            sortOrderIdx++;

            if (sortOrderIdx >= sortOrderList.Count)
            {
                sortOrderIdx = 0;
            }

            SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.CommonDecide1));

            Sort(sortOrderList[sortOrderIdx]);
            SetSelectIdx(CurrentIdx);
        }

        public void ResetCursor()
        {
            // 先頭要素を選択状態に
            SetSelectIdx(0);

            // カーソル位置にフォーカス
            focusScroll.Reset();
        }

        /// <summary>
        /// Orders the cards by the chosen key, with ID as the tie-break; an ID sort breaks its own
        /// ties by higher level first. It then writes the new order into the transform hierarchy
        /// and updates the sort label. Cost, Rarity and any type without a case pass ParamType.None
        /// to the cards.
        /// </summary>
        public void Sort(SortType type)
        {
            // Default label row, used only when type has no case below.
            var orderText = MasterCommonTextConst.ROW.Yes;

            var paramType = SimpleUnitCard.ParamType.None;

            switch (type)
            {
                case SortType.ID:
                    CardList = CardList.OrderBy(x => x.UnitData.ID).ThenByDescending(x => x.UnitData.Level).ToList();
                    orderText = MasterCommonTextConst.ROW.SortID;
                    paramType = SimpleUnitCard.ParamType.ID;
                    break;

                case SortType.Cost:
                    CardList = CardList.OrderBy(x => x.UnitData.Cost).ThenBy(x => x.UnitData.ID).ToList();
                    orderText = MasterCommonTextConst.ROW.SortCost;
                    break;

                case SortType.RangeType:
                    CardList = CardList.OrderBy(x => x.UnitData.RangeType).ThenBy(x => x.UnitData.ID).ToList();
                    orderText = MasterCommonTextConst.ROW.SortRangeType;
                    paramType = SimpleUnitCard.ParamType.RangeType;
                    break;

                // Level, Rarity, Life and Power sort highest first; ID, Cost and RangeType sort
                // lowest first.
                case SortType.Level:
                    CardList = CardList.OrderByDescending(x => x.UnitData.Level).ThenBy(x => x.UnitData.ID).ToList();
                    orderText = MasterCommonTextConst.ROW.SortLevel;
                    paramType = SimpleUnitCard.ParamType.Level;
                    break;

                case SortType.Rarity:
                    CardList = CardList.OrderByDescending(x => x.UnitData.Rarity).ThenBy(x => x.UnitData.ID).ToList();
                    orderText = MasterCommonTextConst.ROW.SortRarity;
                    break;

                case SortType.Life:
                    CardList = CardList.OrderByDescending(x => x.UnitData.LifeMax).ThenBy(x => x.UnitData.ID).ToList();
                    orderText = MasterCommonTextConst.ROW.SortLife;
                    paramType = SimpleUnitCard.ParamType.Life;
                    break;

                case SortType.Power:
                    CardList = CardList.OrderByDescending(x => x.UnitData.Power).ThenBy(x => x.UnitData.ID).ToList();
                    orderText = MasterCommonTextConst.ROW.SortPower;
                    paramType = SimpleUnitCard.ParamType.Power;
                    break;
            }

            for (var i = 0; i < CardList.Count; i++)
            {
                // Each card's sibling index is set to its list position so that the hierarchy
                // matches the sorted order.
                CardList[i].transform.SetSiblingIndex(i);
                CardList[i].ShowParam(paramType);
            }

            TextManager.I.AttachText(sortText,
                DataManager.I.MasterCommonText.Get(orderText), TextManager.FontType.Common);
        }

        public SimpleUnitCard FindUnitCard(UnitData data)
        {
            // Compares with == against each active card's UnitData and returns null when no card
            // in CardList matches.
            return CardList.Find(x => x.UnitData == data);
        }

        /// <summary>
        /// Replaces any earlier handler. Cards that are already wired pick up the new one, because
        /// they read the field when clicked.
        /// </summary>
        public void OnClickCard(Action<SimpleUnitCard> action)
        {
            onClickCard = action;
        }

        public void OnSelectCard(Action<SimpleUnitCard> action)
        {
            onSelectCard = action;
        }
    }
}
