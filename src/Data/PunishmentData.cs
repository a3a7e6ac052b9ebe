/*
 * Tracks the state of a punishment game: turns left, a score clamped to 0..ScoreMax, the phase
 * derived from that score, and the available items. AddScore updates the score and then recomputes
 * GamePhase from the three borders built in the constructor, the first of which is 0.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Project.Data
{
    public sealed class PunishmentData
    {
        public int GamePhase
        {
            get;
            private set;
        }

        public int RemainTurn
        {
            get;
            private set;
        }

        public int Score
        {
            get;
            private set;
        }

        public int ScoreMax
        {
            get;
            private set;
        }

        public int[] GamePhaseBorder
        {
            get;
            private set;
        }

        public List<PunishmentItemData> ItemList
        {
            get;
            private set;
        }

        public PunishmentData(int remainTurn, int scoreMax, int gauge2ndBorder, int gauge3rdBorder, List<PunishmentItemData> itemList)
        {
            RemainTurn = remainTurn;
            ScoreMax = scoreMax;
            ItemList = itemList;

            // 開始時は懲罰ゲージの2番目の目盛りが、現在のフェイズ判定に影響するように設定する.
            GamePhase = 1;

            GamePhaseBorder = new int[]
            {
                0,
                gauge2ndBorder,
                gauge3rdBorder,
            };

            Score = 0;
        }

        public void SubRemainTurn()
        {
            // There is no lower bound here, so the count can go below zero.
            --RemainTurn;
        }

        public void UseItem(int itemId)
        {
            // itemId must be present in ItemList; otherwise Find returns null and the Use call
            // throws.
            ItemList.Find(x => x.ID == itemId).Use();
        }

        public void AddScore(int score)
        {
            Score = Mathf.Clamp((Score + score), 0, ScoreMax);
            GamePhase = GetGamePhase(Score);
        }

        public int GetGamePhase(int score)
        {
            // Scans borders from highest to lowest and returns one more than the index of the
            // first border the score reaches. With borders 0, 50 and 100, a score of 70 gives 2
            // and a score of 100 gives 3. A score below every border returns 0.
            for (var i = GamePhaseBorder.Length - 1; 0 <= i; --i)
            {
                if (GamePhaseBorder[i] <= score)
                {
                    return i + 1;
                }
            }

            return 0;
        }
    }
}
