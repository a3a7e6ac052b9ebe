/*
 * Shows a single row of unit cards, with a cursor and a detail panel that follows the selected
 * card. ApplyUnitList clones a legend or a common card for each unit. Hovering over or clicking a
 * card moves the cursor to it and fills the detail view. In each LateUpdate, while the cursor
 * points at a valid card, the position adjuster places the detail view beside that card.
 */
using UnityEngine;
using System.Collections.Generic;
using Framework;
using Project.Component;
using Project.Common;
using Project.Data;
using Project.Define;
using Project.UI;

namespace Project.UI
{
	/// <summary>
	/// １列のユニットリスト
	/// </summary>
	sealed public class SimpleUnitCardListView : MonoBehaviour
	{
        [SerializeField] SimpleUnitCard commonCardPrefab;
        [SerializeField] SimpleUnitCard legendCardPrefab;
        [SerializeField] Transform cardRoot;
        [SerializeField] MoveableCursor cursor;
        [SerializeField] UnitDetailView detailView;
        [SerializeField] ViewPosAdjuster posAdjuster;

        List<SimpleUnitCard> cardList = new List<SimpleUnitCard>();

		//========================================================
		// シーケンス
		//========================================================

		//--------------------------------------------------------
		/// <summary>
		/// 初期化
		/// </summary>
		//--------------------------------------------------------
		public void Init()
		{
            // The prefabs sit in the scene as templates, so they are hidden, and the detail panel
            // starts closed.
            commonCardPrefab.gameObject.SetActive(false);
            legendCardPrefab.gameObject.SetActive(false);
            detailView.Close();
        }

        //--------------------------------------------------------
        /// <summary>
        /// 終了
        /// </summary>
        //--------------------------------------------------------
        private void LateUpdate()
        {
            // Skips adjusting when there are no cards or when the cursor index is outside the
            // list, for example -1.
            if (cardList.Count <= 0)
            {
                return;
            }

            if (cursor.CurrentIdx < 0 || cardList.Count <= cursor.CurrentIdx)
            {
                return;
            }
            posAdjuster.Adjust(cardList[cursor.CurrentIdx].transform as RectTransform);
        }

        //========================================================
        // イベント
        //========================================================

        //--------------------------------------------------------
        /// <summary>
        /// ユニットの情報を適用
        /// </summary>
        //--------------------------------------------------------
        public void ApplyUnitList(List<UnitData> param)
        {
            // Each call adds new cards after any existing ones; cards from earlier calls are kept.
            for (int i = 0; i < param.Count; i++)
            {
                var data = param[i];
                SimpleUnitCard cardView = null;
                // Legend rarity uses its own prefab; every other rarity uses the common one.
                if (data.Rarity == MasterUnit.Rarity.Legend)
                {
                    var viewCache = GameObject.Instantiate(legendCardPrefab.gameObject, cardRoot);
                    cardView = viewCache.GetComponent<SimpleUnitCard>();
                }
                else
                {
                    var viewCache = GameObject.Instantiate(commonCardPrefab.gameObject, cardRoot);
                    cardView = viewCache.GetComponent<SimpleUnitCard>();
                }
                cardView.gameObject.SetActive(true);

                // Resets parent, position and scale, so the card lays out at sibling index i
                // inside cardRoot.
                cardView.transform.SetParent(cardRoot);
                cardView.transform.localPosition = Vector3.zero;
                cardView.transform.localScale = Vector3.one;
                cardView.transform.SetSiblingIndex(i);

                cardView.ApplyParam(data);
                cardView.AttachCardImage(SingletonMonoBehaviour<AssetLoader>.I.GetSprite(data.CardImageRID));
                cardView.OnHoverMouseCursor(() =>
                {
                    // Looks the card up when the event fires instead of capturing i, so the index
                    // comes from the card's current place in cardList.
                    SetSelectCardIdx(cardList.FindIndex(x => x == cardView));
                });
                cardView.OnClick(() =>
                {
                    SetSelectCardIdx(cardList.FindIndex(x => x == cardView));
                });
                cardList.Add(cardView);
            }
        }

        //--------------------------------------------------------
        /// <summary>
        /// 選択カードのインデックスを更新
        /// </summary>
        //--------------------------------------------------------
        private void SetSelectCardIdx(int idx)
        {
            // An index at or past the end falls back to 0.
            if (cardList.Count <= idx)
            {
                idx = 0;
            }

            // The cursor index drives both the highlight below and the panel placement in
            // LateUpdate.
            cursor.CurrentIdx = idx;
            for (int i = 0; i < cardList.Count; i++)
            {
                cardList[i].SetSelectState(i == cursor.CurrentIdx);
            }

            if (0 <= idx && idx <= cardList.Count)
            {
                detailView.ApplyParam(cardList[idx].UnitData);
                detailView.Open();
            }
            else
            {
                detailView.Close();
            }
        }
    }
}
