/*
 * Loads each row as an ID, a RID and a StillType and looks a row up by ID. The third column is
 * cast to StillType, so the stored integer decides which kind a still is.
 */
using Project.Db;
using System.Collections.Generic;

namespace Project.Data
{
    /// <summary>
    /// アドベンチャーストーリーで表示する静止画
    /// </summary>
    public sealed class MasterAdventureStill
    {
        /// <summary>
        /// 静止画の種類
        /// </summary>
        public enum StillType
        {
            /// <summary>
            /// Members count from 0 without explicit values: 0 is None, 1 Normal, 2 Punishment. A
            /// stored value of 2 therefore marks a Punishment still.
            /// </summary>
            None,

            Normal,

            Punishment
        }

        /// <summary>
        /// 読み込み
        /// </summary>
        public void Load()
        {
            var db = new Framework.Db("Db/db_mst_adventure_still");

            for (int i = 0; i < db.Count; i++)
            {
                Data data = new Data
                (
                    db.GetInt(i, 0),

                    db.GetInt(i, 1),
                    
                    (StillType)db.GetInt(i, 2)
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
            // Null when the ID is absent, so callers reading StillType must check first.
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

            public StillType StillType { get; private set; }

            public Data(int id, int rid, StillType stillType)
            {
                ID = id;
                RID = rid;
                StillType = stillType;
            }
        }
    }
}
