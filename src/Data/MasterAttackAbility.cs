/*
 * Loads the attack ability master table into memory and answers lookups by ID. Load walks every
 * row of the Db table, builds one immutable Data object per row from six integer columns, and then
 * releases the table. Get searches only the in-memory list, so Load must run before Get can return
 * a row.
 */
using System.Collections.Generic;

namespace Project.Data
{
    public sealed class MasterAttackAbility
    {
        /// <summary>
        /// Filled only by Load, which appends without clearing, so a second Load adds a duplicate
        /// of every row.
        /// </summary>
        private List<Data> dataList = new List<Data>();

        public sealed class Data
        {
            public int ID
            {
                get;
                private set;
            }

            public int NameTextID
            {
                get;
                private set;
            }

            public int DescriptTextID
            {
                get;
                private set;
            }

            public int Effect1RID
            {
                get;
                private set;
            }

            public int Effect2RID
            {
                get;
                private set;
            }

            public int Se1RID
            {
                get;
                private set;
            }

            public Data(int id, int nameTextId, int descriptTextId, int effect1Rid, int effect2Rid, int se1Rid)
            {
                ID = id;
                NameTextID = nameTextId;
                DescriptTextID = descriptTextId;
                Effect1RID = effect1Rid;
                Effect2RID = effect2Rid;
                Se1RID = se1Rid;
            }
        }

        /// <summary>
        /// Columns are read by position, so if the table's column order changes, values land in the
        /// wrong properties.
        /// </summary>
        public void Load()
        {
            Framework.Db db = new Framework.Db("Db/db_mst_attack_ability");

            for (int i = 0; i < db.Count; i++)
            {
                Data data = new Data(
                    db.GetInt(i, 0), // ID
                    db.GetInt(i, 1), // 名称テキストID
                    db.GetInt(i, 2), // 説明テキストID
                    db.GetInt(i, 3), // エフェクトリソースID
                    db.GetInt(i, 4), // エフェクトリソースID
                    db.GetInt(i, 5)  // SEリソースID
                );
                dataList.Add(data);
            }

            // Release runs after the loop, once every row has been copied into Data objects.
            db.Release();
        }

        /// <summary>
        /// Linear search that returns null when no row has the ID; when IDs repeat, the first
        /// loaded row wins.
        /// </summary>
        public Data Get(int id)
        {
            return dataList.Find(x => x.ID == id);
        }
    }
}
