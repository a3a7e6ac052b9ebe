/*
 * Computes the end-of-run result figures for one character. SetupScore reads the run's game and
 * local caches plus the character's master score and rank-border rows, and fills each point
 * category. It then derives ClearRank from TotalScore, which is the sum of the eight point
 * properties. It expects a fresh instance, because PunishmentPoint is accumulated with += and
 * NoContinuePoint is only assigned when earned.
 */
using Project.Common;
using Project.Define;

namespace Project.Data
{
    public sealed class ResultScoreData
    {
        public bool IsGameClear
        {
            get;
            private set;
        }

        public int CharacterID
        {
            get;
            private set;
        }

        public int BasePoint
        {
            get;
            private set;
        }

        public int ClearPoint
        {
            get;
            private set;
        }

        public int PhaseProgressPoint
        {
            get;
            private set;
        }

        public int PunishmentPoint
        {
            get;
            private set;
        }

        public int BattlePoint
        {
            get;
            private set;
        }

        public int MoneyPoint
        {
            get;
            private set;
        }

        public int CardPoint
        {
            get;
            private set;
        }

        public int NoContinuePoint
        {
            get;
            private set;
        }

        public int TotalScore
        {
            get
            {
                return (BasePoint + ClearPoint + PhaseProgressPoint + PunishmentPoint + BattlePoint + MoneyPoint + CardPoint + NoContinuePoint);
            }
        }

        public float PhaseProgressRate
        {
            get;
            private set;
        }

        public int TotalObtainMoney
        {
            get;
            private set;
        }

        public int CardCount
        {
            get;
            private set;
        }

        public int TotalBattleWinCount
        {
            get;
            private set;
        }

        public GameConfig.ClearRank ClearRank
        {
            get;
            private set;
        }

        public void SetupScore(GameCacheData gameCache, LocalCacheData localCache)
        {
            IsGameClear = !localCache.IsGameOver;
            CharacterID = gameCache.CharacterID;

            var masterScore = DataManager.I.MasterResultScore.Get(gameCache.CharacterID);
            var masterBorder = DataManager.I.MasterResultRankBorder.Get(gameCache.CharacterID);
            var result = gameCache.Result;

            // フェイズ進捗評価を計算する.
            var phaseNumMax = 0;
            var currentProgressPhase = 0;
            var chapter = 1;
            // Walks chapters 1, 2, 3 and so on until the master table has no row or a row has no
            // phases. Earlier chapters count in full, the current chapter counts up to
            // gameCache.Phase, and later ones count nothing. With chapters of 3, 4 and 5 phases
            // and the run at chapter 2 phase 2, progress is 3 + 2 = 5 out of 12.
            while (true)
            {
                var data = DataManager.I.MasterChapterTable.Get(gameCache.CharacterID, chapter);
                if (data == null)
                {
                    break;
                }

                phaseNumMax += data.PhaseNum;

                if (data.PhaseNum <= 0)
                {
                    break;
                }

                if (chapter < gameCache.Chapter)
                {
                    currentProgressPhase += data.PhaseNum;
                }
                else if (chapter == gameCache.Chapter)
                {
                    currentProgressPhase += gameCache.Phase;
                }

                ++chapter;
            }

            if (localCache.IsGameOver )
            {
                // A game over takes one phase off the progress, so the example above would count
                // 4.
                --currentProgressPhase;
            }

            // Float division gives 4 / 12 ≈ 0.33 in that case. If no chapter rows exist, the
            // divisor is 0 and the result is NaN or an infinity rather than an exception.
            PhaseProgressRate = currentProgressPhase / (float)phaseNumMax;
            PhaseProgressPoint = (masterScore.PhaseProgressBasePoint * currentProgressPhase);

            // 罰ゲーム評価を計算する.
            for (var i = 0; i < result.PunishmentProgoressStep.Length; ++i)
            {
                var step = result.PunishmentProgoressStep[i];
                // Each punishment stage is looked up by its 1-based stage number and the step
                // reached in it, and the scores are summed.
                PunishmentPoint += DataManager.I.MasterResultPunishmentScore.GetScore(gameCache.CharacterID, (i + 1), step);
            }

            BasePoint = masterScore.BasePoint;
            ClearPoint = IsGameClear ? masterScore.ClearPoint : 0;
            BattlePoint =
                (masterScore.NormalBattleBasePoint * result.NormalBattleWinCount) +
                (masterScore.EliteBattleBasePoint * result.EliteBattleWinCount) +
                (masterScore.BossBattleBasePoint * result.BossBattleWinCount);
            // Multiplies before the integer division so small amounts are not lost: a base of 5
            // with 23000 money gives 115000 / 10000 = 11.
            MoneyPoint = (masterScore.MoneyObtainBasePoint * result.TotalObtainMoney / 10000);
            TotalObtainMoney = result.TotalObtainMoney;
            CardPoint = (masterScore.CardObtainBasePoint * result.CardObtainChanceCount);
            CardCount = result.CardObtainChanceCount;

            // クリア失敗していないかつコンティニューしていなければ.
            if (!localCache.IsGameOver && gameCache.Result.ContinueCount <= 0)
            {
                NoContinuePoint = masterScore.NoContinuePoint;
            }

            // 今回のプレイでの戦闘勝利回数.
            TotalBattleWinCount = result.NormalBattleWinCount + result.EliteBattleWinCount + result.BossBattleWinCount;

            // 評価ランクを算出する.
            var totalScore = TotalScore;
            // Borders are checked from S downwards and the first one the total reaches wins. With
            // an S border of 10000 and an A border of 7000, a total of 8000 ranks A; anything
            // below the C border is D.
            if (masterBorder.S_RankBorder <= totalScore)
            {
                ClearRank = GameConfig.ClearRank.S;
            }
            else if (masterBorder.A_RankBorder <= totalScore)
            {
                ClearRank = GameConfig.ClearRank.A;
            }
            else if (masterBorder.B_RankBorder <= totalScore)
            {
                ClearRank = GameConfig.ClearRank.B;
            }
            else if (masterBorder.C_RankBorder <= totalScore)
            {
                ClearRank = GameConfig.ClearRank.C;
            }
            else
            {
                ClearRank = GameConfig.ClearRank.D;
            }
        }
    }
}
