/*
 * Loads transition pattern rows made of an ID and two flags, and finds a row by ID, returning null
 * when it is absent.
 */
using System.Collections.Generic;
using Framework;

namespace Project.Data
{
    public sealed class MasterPunishmentTransitionPattern
    {
        public sealed class Data
        {
            public int ID { get; private set; }
            /// <summary>開始時にトランジションする</summary> 過去バージョンのテーブルが残っていて開始時と終了時のトランジションを設定できた名残
            public bool IsTransitionBefore { get; private set; }
            public bool IsTransitionAfter { get; private set; }

            public Data(int id, bool isTransitionBefore, bool isTransitionAfter)
            {
                ID = id;
                IsTransitionBefore = isTransitionBefore;
                IsTransitionAfter = isTransitionAfter;
            }
        }

        private List<Data> dataList = new List<Data>();

        public void Load()
        {
            var db = new Framework.Db("Db/db_mst_punishment_transition_pattern");
            for (int i = 0; i < db.Count; i++)
            {
                // Each flag is true only when its column holds exactly 1; 0, 2 or any other value
                // reads as false.
                var data = new Data(db.GetInt(i, 0), db.GetInt(i, 1) == 1, db.GetInt(i, 2) == 1);

                dataList.Add(data);
            }
            db.Release();
        }

        /// <summary>
        /// Linear search over all rows; the first match wins when IDs repeat.
        /// </summary>
        public Data Get(int id) { return dataList.Find(x => x.ID == id); }
    }
}
