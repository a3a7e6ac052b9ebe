/*
 * Loads rows that each pair an integer ID with a ScriptRID string, and serves single lookups by ID
 * as well as the full list. Load must run before either query.
 */
using Project.Db;
using System.Collections.Generic;

namespace Project.Data
{
    /// <summary>
    /// アドベンチャーのテーブル
    /// </summary>
    public sealed class MasterAdventureTable
    {
        /// <summary>
        /// 読み込み
        /// </summary>
        public void Load()
        {
            var db = new Framework.Db("Db/db_mst_adventure_table");

            for (int i = 0; i < db.Count; i++)
            {
                Data data = new Data
                (
                    db.GetInt(i, 0),

                    db.GetStr(i, 1)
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
            // Returns the first match in loaded order, or null when the ID is missing.
            return dataList.Find(x => x.ID == id);
        }

        /// <summary>
        /// 一覧取得
        /// </summary>
        /// <returns></returns>
        public List<Data> GetAll()
        {
            // Returns dataList itself rather than a copy, so adding or removing entries through
            // the result changes what later Get calls find.
            return dataList;
        }

        /// <summary>
        /// 受け皿
        /// </summary>
        private List<Data> dataList = new List<Data>();

        public sealed class Data
        {
            public int ID { get; private set; }

            public string ScriptRID { get; private set; }

            public Data(int id, string scriptRid)
            {
                ID = id;
                ScriptRID = scriptRid;
            }
        }
    }
}
