/*
 * Shows units as a scrollable grid of cards, with a grid cursor and an optional detail panel.
 * ApplyParam reuses card objects from two pools, one for legend cards and one for common cards,
 * and creates more only when a list needs more than a pool holds. CardList holds the cards
 * currently shown, in order. Cursor moves go through the grid cursor and then SetSelectIdx, which
 * scrolls to the card, updates the highlights and fills or closes the detail view.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Project.Component;
using Project.Data;

namespace Project.UI
{
	/// <summary>
	/// ユニットの情報を持ったリスト
	/// </summary>
	public class UnitListView : MonoBehaviour
	{
        [SerializeField] protected SimpleUnitCard commonCardPrefab;
        [SerializeField] protected SimpleUnitCard legendCardPrefab;
        [SerializeField] protected ScrollRect scrollRect;
        [SerializeField] protected SelectContentFocusScroll focusScroll;
        [SerializeField] protected GridMoveableCursor gridCursor;
        [SerializeField] protected UnitDetailView detailView;
        [SerializeField] protected ViewPosAdjuster posAdjuster;

        /// <summary>
        /// Pools of created cards. They grow but never shrink, and entries not in use stay hidden.
        /// </summary>
        protected List<SimpleUnitCard> commonCardList = new List<SimpleUnitCard>();
        protected List<SimpleUnitCard> legendCardList = new List<SimpleUnitCard>();

		/// <summary>
		/// 表示しているカードリスト
		/// </summary>
		public List<SimpleUnitCard> CardList
		{
			get;
			private set;
		} = new List<SimpleUnitCard>();

		/// <summary>
		/// 選択中のカードインデックス
		/// </summary>
		public int SelectCardIdx
		{
			// The grid cursor owns the index; this view keeps no copy of it.
			get
			{
				return gridCursor.CurrentIdx;
			}
		}

		/// <summary>
		/// 選択しているカード
		/// </summary>
		public SimpleUnitCard SelectCard
		{
			get
			{
				// Returns null for -1 or for an index past the list, for example when the list is
				// empty.
				if (SelectCardIdx < 0 || CardList.Count <= SelectCardIdx)
				{
					return null;
				}
				return CardList[SelectCardIdx];
			}
		}

		//========================================================
		// シーケンス
		//========================================================

		//--------------------------------------------------------
		/// <summary>
		/// 初期化
		/// </summary>
		//--------------------------------------------------------
		public virtual void Init()
		{
            commonCardPrefab.gameObject.SetActive(false);
            legendCardPrefab.gameObject.SetActive(false);
        }

		//========================================================
		// イベント
		//========================================================

		//--------------------------------------------------------
		/// <summary>
		/// ユニットリストの情報を適用
		/// </summary>
		//--------------------------------------------------------
		public virtual void ApplyParam(List<UnitData> unitList)
		{
			// Hides every card shown last time; the cards reused below are shown again.
			foreach (var card in CardList)
			{
				card.gameObject.SetActive(false);
			}
			CardList.Clear();

			// Count how many cards of each kind this call has used, so the n-th legend unit takes
			// legendCardList[n - 1]. For example, with 2 pooled legend cards, a third legend unit
			// creates a new card.
			var commonIdx = 0;
			var legendIdx = 0;
			// リストに表示していいカード一覧を生成
			SimpleUnitCard cardView = null;
			foreach (UnitData data in unitList)
			{
				if (data.Rarity == MasterUnit.Rarity.Legend)
				{
					legendIdx++;
					if (legendCardList.Count < legendIdx)
					{
						var viewCache = GameObject.Instantiate(legendCardPrefab.gameObject, scrollRect.content);
						cardView = viewCache.GetComponent<SimpleUnitCard>();
						legendCardList.Add(cardView);
					}
					else
					{
						cardView = legendCardList[legendIdx - 1];
					}
				}
				else
				{
					commonIdx++;
					if (commonCardList.Count < commonIdx)
					{
						var viewCache = GameObject.Instantiate(commonCardPrefab.gameObject, scrollRect.content);
						cardView = viewCache.GetComponent<SimpleUnitCard>();
						commonCardList.Add(cardView);
					}
					else
					{
						cardView = commonCardList[commonIdx - 1];
					}
				}

				cardView.ApplyParam(data);
				cardView.gameObject.SetActive(true);
				CardList.Add(cardView);
			}

			// 並び替え
			for (int i = 0; i < CardList.Count; i++)
			{
				// Sets sibling order to unitList order, because pooled cards keep their old
				// positions and cards from the two pools are interleaved.
				CardList[i].transform.SetSiblingIndex(i);
			}

			// The cursor is resized to the new count and set to 0, and the scroll goes back to its
			// start.
			gridCursor.Setup(CardList.Count);
			gridCursor.CurrentIdx = 0;
			focusScroll.Reset();

			// The detail view is optional; without one, nothing more happens.
			if (detailView == null)
			{
				return;
			}
			detailView.Close();
		}

        //--------------------------------------------------------
        /// <summary>
        /// 終了
        /// </summary>
        //--------------------------------------------------------
        private void LateUpdate()
        {
            // Only an empty list is skipped. The panel follows the card at the cursor index.
            if (CardList.Count <= 0)
            {
                return;
            }
            posAdjuster.Adjust(CardList[SelectCardIdx].transform as RectTransform);
        }

		//--------------------------------------------------------
		/// <summary>
		/// カーソルの選択状態を上下する
		/// </summary>
		//--------------------------------------------------------
		public void SetSelectIdx(int idx)
		{
			// The index is set before the highlight loop, because that loop compares against
			// SelectCardIdx, which reads the cursor.
			gridCursor.CurrentIdx = idx;
			focusScroll.Focus(CardList[idx].transform as RectTransform);
			for (int i = 0; i < CardList.Count; i++)
			{
				CardList[i].SetSelectState(i == SelectCardIdx);
			}

			if (detailView == null)
			{
				return;
			}
			// An index out of range closes the detail panel; otherwise the panel shows the
			// selected card's unit data.
			if (idx < 0 || CardList.Count <= idx)
			{
				detailView.Close();
			}
			else
			{
				detailView.ApplyParam(SelectCard.UnitData);
				detailView.Open();
			}
		}

        //--------------------------------------------------------
        /// <summary>
        /// 上のカーソルへ
        /// </summary>
        //--------------------------------------------------------
        public void MoveUpCursor()
        {
            // Each move lets the grid cursor compute the new index, then applies the selection at
            // that index.
            gridCursor.MoveVertical(true);
            SetSelectIdx(gridCursor.CurrentIdx);
        }

		//--------------------------------------------------------
		/// <summary>
		/// 下のカーソルへ
		/// </summary>
		//--------------------------------------------------------
		public void MoveDownCursor()
		{
			gridCursor.MoveVertical(false);
			SetSelectIdx(gridCursor.CurrentIdx);
		}

		//--------------------------------------------------------
		/// <summary>
		/// 左のカーソルへ
		/// </summary>
		//--------------------------------------------------------
		public void MoveLeftCursor()
		{
			gridCursor.MoveHorizontal(false);
			SetSelectIdx(gridCursor.CurrentIdx);
		}

		//--------------------------------------------------------
		/// <summary>
		/// 右のカーソルへ
		/// </summary>
		//--------------------------------------------------------
		public void MoveRightCursor()
		{
			gridCursor.MoveHorizontal(true);
			SetSelectIdx(gridCursor.CurrentIdx);
		}
	}
}
