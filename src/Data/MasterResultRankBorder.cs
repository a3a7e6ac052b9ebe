/*
 * Loads one rank border row per ID, holding S, A, B and C border values from columns 1 to 4, and
 * finds a row by that ID.
 */
using System.Collections.Generic;
using Framework;

namespace Project.Data
{
    public sealed class MasterResultRankBorder
    {
        /// <summary>
        /// Borders are stored as read; nothing here checks that S, A, B and C are in order, so any
        /// comparison made against them depends on the table data.
        /// </summary>
        public sealed class Data
        {
            public int ID { get; private set; }
            public int S_RankBorder { get; private set; }
            public int A_RankBorder { get; private set; }
            public int B_RankBorder { get; private set; }
            public int C_RankBorder { get; private set; }

            public Data(int id, int sRankBorder, int aRankBorder, int bRankBorder, int cRankBorder)
            {
                ID = id;
                S_RankBorder = sRankBorder;
                A_RankBorder = aRankBorder;
                B_RankBorder = bRankBorder;
                C_RankBorder = cRankBorder;
            }
        }

        private List<Data> dataList = new List<Data>();

        public void Load()
        {
            var db = new Framework.Db("Db/db_mst_result_rank_border");
            for (int i = 0; i < db.Count; i++)
            {
                var data = new Data(db.GetInt(i, 0), db.GetInt(i, 1), db.GetInt(i, 2), db.GetInt(i, 3), db.GetInt(i, 4));

                dataList.Add(data);
            }
            db.Release();
        }

        /// <summary>
        /// The charaId argument is matched against ID; returns null when no row matches.
        /// </summary>
        public Data Get(int charaId) { return dataList.Find(x => x.ID == charaId); }
    }
}
