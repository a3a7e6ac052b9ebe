/*
 * Loads unlock content rows whose ID is the row's position cast to the row constant, with the text
 * ID and RID taken from columns 0 and 1.
 */
using System.Collections.Generic;
using Framework;
using Project.Db;

namespace Project.Data
{
    public sealed class MasterResultUnlockContent
    {
        public sealed class Data
        {
            public MasterResultUnlockContentConst.ROW ID { get; private set; }
            public int TextID { get; private set; }
            public string RID { get; private set; }

            public Data(MasterResultUnlockContentConst.ROW id, int textId, string rid)
            {
                ID = id;
                TextID = textId;
                RID = rid;
            }
        }

        private List<Data> dataList = new List<Data>();

        public void Load()
        {
            var db = new Framework.Db("Db/db_mst_result_unlock_content");
            for (int i = 0; i < db.Count; i++)
            {
                dataList.Add(new Data((MasterResultUnlockContentConst.ROW)i, db.GetInt(i, 0), db.GetStr(i, 1)));
            }
            db.Release();
        }

        /// <summary>
        /// Indexes by position rather than searching, which works because Load assigned IDs from
        /// those same positions; a constant out of range throws.
        /// </summary>
        public Data Get(MasterResultUnlockContentConst.ROW id) { return this.dataList[(int)id]; }
    }
}
