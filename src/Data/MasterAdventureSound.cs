/*
 * Loads pairs of ID and RID into a list and returns the pair for a requested ID. Get searches
 * linearly, so each call costs time in proportion to the row count.
 */
using Project.Db;
using System.Collections.Generic;

namespace Project.Data
{
    /// <summary>
    /// アドベンチャーのBGM
    /// </summary>
    public sealed class MasterAdventureSound
    {
        /// <summary>
        /// 読み込み
        /// </summary>
        public void Load()
        {
            var db = new Framework.Db("Db/db_mst_adventure_sound");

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
        /// <param name="id"></param>
        /// <returns></returns>
        public Data Get(int id)
        {
            // Returns null when no row has this ID, or the earliest loaded row when several do.
            return dataList.Find(x => x.ID == id);
        }

        /// <summary>
        /// 受け皿
        /// </summary>
        private List<Data> dataList = new List<Data>();

        public sealed class Data
        {
            public int ID { get; private set; }

            public int RID { get; private set; }

            public Data(int id, int rid)
            {
                ID = id;
                RID = rid;
            }
        }
    }
}
