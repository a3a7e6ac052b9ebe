/*
 * Provides two loaders. MasterOtherAbility reads rows of ID, NameTextID, DescriptTextID and
 * Se1RID, with no EffectRID, unlike the other ability loaders. MasterOtherAbilityParam reads rows
 * of ID and Val1 and also exposes the constant HandCardAddPowerAbilityID. Each fills a private
 * list in Load and returns one record by ID in Get, or null when none matches. The lists are
 * separate and share no state.
 */
using Project.Db;
using System.Collections.Generic;

namespace Project.Data
{
    /// <summary>
    /// その他アビリティ
    /// </summary>
    public sealed class MasterOtherAbility
    {
        /// <summary>
        /// 読み込み
        /// </summary>
        public void Load()
        {
            var db = new Framework.Db("Db/db_mst_other_ability");

            for (int i = 0; i < db.Count; i++)
            {
                // Columns 0 to 3 map in order to ID, NameTextID, DescriptTextID and Se1RID.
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
            // Returns null for an ID that is not loaded.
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

            public int Se1RID { get; private set; }

            public Data(int id, int nameTextId, int descriptTextId, int se1Rid)
            {
                ID = id;
                NameTextID = nameTextId;
                DescriptTextID = descriptTextId;
                Se1RID = se1Rid;
            }
        }
    }

    /// <summary>
    /// その他アビリティのパラメータ
    /// </summary>
    public sealed class MasterOtherAbilityParam
    {
        /// <summary>
        /// ハンドカードに入れた時にパワーを追加する効果
        /// </summary>
        public const int HandCardAddPowerAbilityID = 2;

        /// <summary>
        /// 読み込み
        /// </summary>
        public void Load()
        {
            // Load reads only the first two columns and adds each row to dataList without clearing
            // it, so it should run once.
            var db = new Framework.Db("Db/db_mst_other_ability_param");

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
            // Calling Get with HandCardAddPowerAbilityID returns the row whose ID column holds 2,
            // or null if there is none. Because that constant is a const, its value is compiled
            // into every caller that uses it, so changing it requires rebuilding those callers.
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
