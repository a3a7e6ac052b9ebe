/*
 * Holds two loaders over separate data. MasterSummonAbility reads name and description text IDs, a
 * SummonEffectRID, an AttackEffectRID and Se1RID, and MasterSummonAbilityParam reads an ID with a
 * single Val1. Each Load fills its own private list, and each Get returns the first record with
 * the given ID, or null. Load must precede Get, and the two lists are kept apart; rows relate only
 * through ID values that callers supply.
 */
using Project.Db;
using System.Collections.Generic;

namespace Project.Data
{
    /// <summary>
    /// 召喚した時、攻撃した時のアビリティ
    /// </summary>
    public sealed class MasterSummonAbility
    {
        /// <summary>
        /// 読み込み
        /// </summary>
        public void Load()
        {
            var db = new Framework.Db("Db/db_mst_summon_ability");

            for (int i = 0; i < db.Count; i++)
            {
                // Columns 3 and 4 go to SummonEffectRID and AttackEffectRID respectively, so these
                // rows carry two effects where the move and disappear rows carry a single
                // EffectRID.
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
            // A missing ID gives null, so callers must check before reading either effect RID.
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

            public int SummonEffectRID { get; private set; }

            public int AttackEffectRID { get; private set; }

            public int Se1RID { get; private set; }

            public Data(int id, int nameTextId, int descriptTextId, int summonEffectRid,
                        int attackEffectRid, int se1Rid)
            {
                ID = id;
                NameTextID = nameTextId;
                DescriptTextID = descriptTextId;
                SummonEffectRID = summonEffectRid;
                AttackEffectRID = attackEffectRid;
                Se1RID = se1Rid;
            }
        }
    }

    /// <summary>
    /// 召喚した時、攻撃した時のアビリティのパラメータ
    /// </summary>
    public sealed class MasterSummonAbilityParam
    {
        /// <summary>
        /// 読み込み
        /// </summary>
        public void Load()
        {
            var db = new Framework.Db("Db/db_mst_summon_ability_param");

            for (int i = 0; i < db.Count; i++)
            {
                // Two columns only: column 0 is the ID that Get matches on, and column 1 becomes
                // Val1.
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
            // Searches the param list alone and returns null when the ID is absent there.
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
