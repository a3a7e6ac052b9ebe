/*
 * Loads punishment score rows keyed by ID, chapter and step, and turns a matching triple into its
 * base point.
 */
using System.Collections.Generic;
using Framework;

namespace Project.Data
{
    public sealed class MasterResultPunishmentScore
    {
        public sealed class Data
        {
            public int ID { get; private set; }
            public int Chapter { get; private set; }
            public int Step { get; private set; }
            public int BasePoint { get; private set; }

            public Data(int id, int chapter, int step, int basePoint)
            {
                ID = id;
                Chapter = chapter;
                Step = step;
                BasePoint = basePoint;
            }
        }

        private List<Data> dataList = new List<Data>();

        public void Load()
        {
            var db = new Framework.Db("Db/db_mst_result_punishment_score");
            for (int i = 0; i < db.Count; i++)
            {
                var data = new Data(db.GetInt(i, 0), db.GetInt(i, 1), db.GetInt(i, 2), db.GetInt(i, 3));

                dataList.Add(data);
            }
            db.Release();
        }

        /// <summary>
        /// The charaId argument is compared with the row's ID column. All three values must match;
        /// for example charaId 2, chapter 1, step 3 finds only a row holding exactly 2, 1 and 3.
        /// The first such row wins, and no match yields 0 rather than null.
        /// </summary>
        public int GetScore(int charaId,
            int chapter,
            int step)
        {
            Data data = this.dataList.Find(x =>
            {
                if (x.ID != charaId) return false;
                if (x.Chapter != chapter) return false;
                if (x.Step != step) return false;
                return true;
            });
            if (data == null) return 0;
            
            return data.BasePoint;
        }
    }
}
