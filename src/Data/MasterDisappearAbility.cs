/*
 * Holds two loaders over separate data. MasterDisappearAbility turns each row into name and
 * description text IDs plus EffectRID and Se1RID, and MasterDisappearAbilityParam turns each row
 * into an ID with three integers, Val1 to Val3. Each class keeps a private list filled by its own
 * Load and searched by its own Get, so each Load must run before its Get. The classes share no
 * state.
 */
using Project.Db;
using System.Collections.Generic;

namespace Project.Data
{
    /// <summary>
    /// キャラクターが消失した時に起動する
    /// </summary>
    public sealed class MasterDisappearAbility
    {
        /// <summary>
        /// 読み込み
        /// </summary>
        public void Load()
        {
            var db = new Framework.Db("Db/db_mst_disappear_ability");

            for (int i = 0; i < db.Count; i++)
            {
                // Five columns map in order to ID, NameTextID, DescriptTextID, EffectRID and
                // Se1RID.
                Data data = new Data
                (
                    db.GetInt(i, 0),

                    db.GetInt(i, 1),
                    
                    db.GetInt(i, 2),

                    db.GetInt(i, 3),

                    db.GetInt(i, 4)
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
            // Null when the ID is missing; the first match when the ID repeats.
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

            public Data(int id, int nameTextId, int descriptTextId, int effectRid, int se1Rid)
            {
                ID = id;
                NameTextID = nameTextId;
                DescriptTextID = descriptTextId;
                EffectRID = effectRid;
                Se1RID = se1Rid;
            }
        }
    }

    /// <summary>
    /// キャラクターが消失した時に起動するパラメータ
    /// </summary>
    public sealed class MasterDisappearAbilityParam
    {
        /// <summary>
        /// 読み込み
        /// </summary>
        public void Load()
        {
            var db = new Framework.Db("Db/db_mst_disappear_ability_param");

            for (int i = 0; i < db.Count; i++)
            {
                // Columns 1 to 3 become Val1, Val2 and Val3 unchanged. Unlike the battle config
                // values, no scaling is applied.
                Data data = new Data
                (
                    db.GetInt(i, 0),
                    db.GetInt(i, 1),
                    db.GetInt(i, 2),
                    db.GetInt(i, 3)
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
            // Looks only in the param list, so a null here does not mean the
            // MasterDisappearAbility row with that ID is missing.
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

            public int Val2 { get; private set; }

            public int Val3 { get; private set; }

            public Data(int id, int val1, int val2, int val3)
            {
                ID = id;
                Val1 = val1;
                Val2 = val2;
                Val3 = val3;
            }
        }
    }
}
