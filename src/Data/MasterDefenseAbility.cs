/*
 * Holds two loaders over separate data. MasterDefenseAbility reads NameTextID, DescriptTextID,
 * EffectRID, Se1RID and Se2RID per row, and MasterDefenseAbilityParam reads an ID and Val1. Each
 * class fills its own private list in Load and finds one record by ID in Get, so each Load must
 * run before its Get. The classes share no state; rows relate only through ID values that callers
 * pass to both.
 */
using Project.Db;
using System.Collections.Generic;

namespace Project.Data
{
    /// <summary>
    /// 対象拠点が攻撃を受けた時に起動する
    /// </summary>
    public sealed class MasterDefenseAbility
    {
        /// <summary>
        /// 読み込み
        /// </summary>
        public void Load()
        {
            var db = new Framework.Db("Db/db_mst_defense_ability");

            for (int i = 0; i < db.Count; i++)
            {
                // Columns 0 to 5 fill ID, NameTextID, DescriptTextID, EffectRID, Se1RID and Se2RID
                // in that order.
                Data data = new Data
                (
                    db.GetInt(i, 0),

                    db.GetInt(i, 1),
                    
                    db.GetInt(i, 2),

                    db.GetInt(i, 3),

                    db.GetInt(i, 4),

                    db.GetInt(i, 5)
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
            // Returns null for an ID that no row carries.
            return dataList.Find(x => x.ID == id);
        }

        /// <summary>
        /// 受け皿
        /// </summary>
        private List<Data> dataList = new List<Data>();

        public sealed class Data
        {
            public int ID { get; private set; }

            public int NameTextID { get; private set; }

            public int DescriptTextID { get; private set; }

            public int EffectRID { get; private set; }

            public int Se1RID { get; private set; }

            public int Se2RID { get; private set; }

            public Data(int id, int nameTextId, int descriptTextId, int effectRid, int se1Rid, int se2Rid)
            {
                ID = id;
                NameTextID = nameTextId;
                DescriptTextID = descriptTextId;
                EffectRID = effectRid;
                Se1RID = se1Rid;
                Se2RID = se2Rid;
            }
        }
    }

    /// <summary>
    /// 対象拠点が攻撃を受けた時に起動するパラメータ
    /// </summary>
    public sealed class MasterDefenseAbilityParam
    {
        /// <summary>
        /// 読み込み
        /// </summary>
        public void Load()
        {
            var db = new Framework.Db("Db/db_mst_defense_ability_param");

            for (int i = 0; i < db.Count; i++)
            {
                // Only columns 0 and 1 are read, giving ID and Val1.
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
            // Searches only this class's own list, so an ID found in MasterDefenseAbility still
            // returns null here unless the param data also has it.
            return dataList.Find(x => x.ID == id);
        }

        /// <summary>
        /// 受け皿
        /// </summary>
        private List<Data> dataList = new List<Data>();

        public sealed class Data
        {
            public int ID { get; private set; }

            public int Val1 { get; private set; }

            public Data(int id, int val1)
            {
                ID = id;
                Val1 = val1;
            }
        }
    }
}
