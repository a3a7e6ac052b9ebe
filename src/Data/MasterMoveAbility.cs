/*
 * Defines two independent loaders over two sets of data. MasterMoveAbility reads an ID,
 * NameTextID, DescriptTextID, EffectRID and Se1RID per row, and MasterMoveAbilityParam reads an ID
 * and three integer values. Each builds Data records in Load and finds one by ID in Get, returning
 * null on a miss, so Load has to come first. Nothing links the two lists except IDs that callers
 * choose to use in both.
 */
using Project.Db;
using System.Collections.Generic;

namespace Project.Data
{
    /// <summary>
    /// 対象キャラクターが移動状態に入った時に起動する
    /// </summary>
    public sealed class MasterMoveAbility
    {
        /// <summary>
        /// 読み込み
        /// </summary>
        public void Load()
        {
            var db = new Framework.Db("Db/db_mst_move_ability");

            for (int i = 0; i < db.Count; i++)
            {
                // The argument order of this constructor call is the column mapping, so column 3
                // lands in EffectRID and column 4 in Se1RID.
                Data data = new Data
                (
                    db.GetInt(i, 0),

                    db.GetInt(i, 1),
                    
                    db.GetInt(i, 2),

                    db.GetInt(i, 3),

                    db.GetInt(i, 4)
                );

                // Each row appends one record and none are replaced, so a repeated Load doubles
                // the list and Get keeps returning the earlier copy.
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
            // Returns null when no row has the ID.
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
    /// 対象キャラクターが移動状態に入った時に起動するパラメータ
    /// </summary>
    public sealed class MasterMoveAbilityParam
    {
        /// <summary>
        /// 読み込み
        /// </summary>
        public void Load()
        {
            var db = new Framework.Db("Db/db_mst_move_ability_param");

            for (int i = 0; i < db.Count; i++)
            {
                // Val1 to Val3 each take one column as a raw integer; any meaning or scaling is
                // left to the code that reads them.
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
            // Returns null when the ID is absent from the param list.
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
