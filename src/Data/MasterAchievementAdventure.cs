/*
 * Loads pairs of ID and ADVID into a list and returns every pair sharing a given ID, so one ID can
 * map to several ADVID values. Load must run before Get; otherwise Get returns an empty list.
 */
using Project.Db;
using System.Collections.Generic;

namespace Project.Data
{
    /// <summary>
    /// アチーブメントのアドベンチャー
    /// </summary>
    public sealed class MasterAchievementAdventure
    {
        /// <summary>
        /// 読み込み
        /// </summary>
        public void Load()
        {
            var db = new Framework.Db("Db/db_mst_achievement_adventure");

            for (int i = 0; i < db.Count; i++)
            {
                Data data = new Data
                (
                    db.GetInt(i, 0),
                    db.GetInt(i, 1)
                );

                dataList.Add(data);
            }

            db.Release();
        }

        /// <summary>
        /// 取得
        /// </summary>
        /// <param name="advId">アドベンチャーID</param>
        /// <returns></returns>
        public List<Data> Get(int advId)
        {
            // The argument is compared with ID, the first column, not with ADVID. A fresh list
            // comes back on each call, and it is empty when nothing matches.
            return dataList.FindAll(x => x.ID == advId);
        }

        /// <summary>
        /// 受け皿
        /// </summary>
        private List<Data> dataList = new List<Data>();

        public sealed class Data
        {
            public int ID { get; private set; }

            public int ADVID { get; private set; }

            public Data(int id, int advId)
            {
                ID = id;
                ADVID = advId;
            }
        }
    }
}
