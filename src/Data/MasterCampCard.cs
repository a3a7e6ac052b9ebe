/*
 * Loads camp card rows, each with an ID, a NameTextID and a DescriptTextID, and returns a row by
 * ID. A card holds only text IDs. Load must run before Get, which otherwise finds nothing.
 */
using Project.Db;
using System.Collections.Generic;

namespace Project.Data
{
    /// <summary>
    /// キャンプシーンで使用するカード
    /// </summary>
    public sealed class MasterCampCard
    {
        /// <summary>
        /// 読み込み
        /// </summary>
        public void Load()
        {
            var db = new Framework.Db("Db/db_mst_camp_card");

            for (int i = 0; i < db.Count; i++)
            {
                // Column 0 is the ID that Get matches on. Columns 1 and 2 fill NameTextID and
                // DescriptTextID in that order.
                Data data = new Data
                (
                    db.GetInt(i, 0),

                    db.GetInt(i, 1),

                    db.GetInt(i, 2)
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
            // Returns the first matching row, or null when the ID is absent. Duplicates left by
            // repeated Load calls are never reached.
            return dataList.Find(x => x.ID == id);
        }

        public sealed class Data
        {
            public int ID { get; private set; }

            public int NameTextID { get; private set; }

            public int DescriptTextID { get; private set; }

            public Data(int id, int nameTextId, int descriptTextId)
            {
                ID = id;
                NameTextID = nameTextId;
                DescriptTextID = descriptTextId;
            }
        }

        /// <summary>
        /// 受け皿
        /// </summary>
        private List<Data> dataList = new List<Data>();
    }
}
