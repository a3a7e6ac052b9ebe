/*
 * Holds the strategy card deck for a run: the ordered card IDs and the IDs already used.
 * ApplySaveData restores both lists from save arrays. SetupDeck builds a fresh deck from chapter
 * master rows, keeping fixed cards in place and shuffling the rest into the remaining slots.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Project.Data
{
    public class StrategyDeckCacheData
    {
        public List<int> CardIDList
        {
            get;
            private set;
        } = new List<int>();

        public List<int> UseCardIDList
        {
            get;
            private set;
        } = new List<int>();

        public void ApplySaveData(StrategyDeckSaveData saveData)
        {
            CardIDList.Clear();

            // Save arrays are zero-padded: copying stops at the first ID of 0 or less, and later
            // entries are ignored.
            for (var i = 0; i < saveData.cardId.Length; ++i)
            {
                var id = saveData.cardId[i];

                if (id <= 0)
                {
                    break;
                }

                CardIDList.Add(id);
            }

            UseCardIDList.Clear();

            for (var i = 0; i < saveData.useCardId.Length; ++i)
            {
                var id = saveData.useCardId[i];

                if (id <= 0)
                {
                    break;
                }

                UseCardIDList.Add(id);
            }
        }

        public void Reset()
        {
            CardIDList.Clear();
            UseCardIDList.Clear();
        }

        public void SetupDeck(List<MasterChapterStrategyCardDeck.Data> cardList)
        {
            Reset();

            var randomCardList = new List<int>();

            foreach (var cardData in cardList)
            {
                if (cardData.IsFixed)
                {
                    CardIDList.Add(cardData.CardID);
                    continue;
                }

                // 0 marks an open slot to be filled later, which relies on real card IDs being
                // nonzero.
                CardIDList.Add(0);
                randomCardList.Add(cardData.CardID);
            }

            // Fisher–Yates shuffle; Unity's integer Random.Range excludes its upper bound, so each
            // index swaps with itself or a later one.
            for (var i = 0; i < randomCardList.Count; ++i)
            {
                int temp = randomCardList[i];
                int randomIndex = Random.Range(i, randomCardList.Count);
                randomCardList[i] = randomCardList[randomIndex];
                randomCardList[randomIndex] = temp;
            }

            // Open slots take shuffled cards in order. Fixed A, random B, fixed C, random D gives
            // A, 0, C, 0, and a shuffled list of D, B then yields A, D, C, B.
            for (var i = 0; i < CardIDList.Count; ++i)
            {
                if (CardIDList[i] != 0)
                {
                    continue;
                }

                CardIDList[i] = randomCardList[0];
                randomCardList.RemoveAt(0);
            }
        }

        public void AddUseCardID(int id)
        {
            UseCardIDList.Add(id);
        }
    }
}
