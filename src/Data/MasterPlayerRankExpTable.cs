/*
 * Holds rank rows of rank and cumulative experience in table order and converts between experience
 * and rank. GetRank and GetTotalExp read rows by list position, so rows must be sorted by rank
 * with rising totals.
 */
using Framework;
using System.Collections.Generic;

namespace Project.Data
{
    public sealed class MasterPlayerRankExpTable
    {
        public sealed class Data
        {
            /// <summary>参照するときはランクを使う。敵のテーブル参照とかぶらないように注意</summary>
            public int Rank { get; private set; }
            /// <summary>
            /// Experience at which this rank ends and the next one begins.
            /// </summary>
            public int TotalExp { get; private set; }

            public Data(int rank, int totalExp)
            {
                Rank = rank;
                TotalExp = totalExp;
            }
        }

        private List<Data> dataList = new List<Data>();

        public void Load()
        {
            var db = new Framework.Db("Db/db_mst_player_rank_exp_table");
            for (int i = 0; i < db.Count; i++)
            {
                var data = new Data(db.GetInt(i, 0), db.GetInt(i, 1));

                dataList.Add(data);
            }
            db.Release();
        }

        public Data Get(int rank) { return dataList.Find(x => x.Rank == rank); }
        /// <summary>任意の経験値で何ランクになるか？</summary>
        public int GetRank(int exp)
        {
            // With rows (1,100), (2,300), (3,600), exp 0 to 99 gives rank 1, 100 to 299 gives rank
            // 2, and 300 or more falls through to rank 3; an empty table throws.
            for (int i = 0; i < this.dataList.Count - 1; i++)
            {
                int prevExp = (i <= 0) ? 0 : this.dataList[i - 1].TotalExp;
                int nowExp = this.dataList[i].TotalExp;
                if (prevExp <= exp && exp < nowExp)
                {
                    return this.dataList[i].Rank;
                }
            }
            return this.dataList[this.dataList.Count - 1].Rank;
        }
        /// <summary>
        /// In the example, rank 2 needs 300 - 100 = 200; a rank that is not in the table, other
        /// than rank 0 or 1, makes Get return null and the subtraction throws.
        /// </summary>
        public int GetNeedExp(int rank)
        {
            // 最終ランク
            if (this.dataList[this.dataList.Count - 1].Rank == rank) return 0;
            // ランク0
            if (rank <= 0) return 0;
            // ランク1
            if (rank == 1) return this.Get(1).TotalExp;
            // ランク1以外で一つ前のランクから上がった時の必要なEXPを求める
            return this.Get(rank).TotalExp - this.Get(rank - 1).TotalExp;
        }
        public int GetNeedTotalExp(int rank)
        {
            // 最終ランク
            if (this.dataList[this.dataList.Count - 1].Rank == rank) return this.GetTotalExp();

            if (rank <= 0) return 0;
            if (rank == 1) return this.Get(1).TotalExp;
            return this.Get(rank).TotalExp;
        }

        public int GetTotalExp()
        {
            // Second-to-last row's total, 300 in the example, which is the experience that reaches
            // the final rank; a table with fewer than two rows throws.
            return this.dataList[this.dataList.Count - 2].TotalExp;
        }
    }
}
