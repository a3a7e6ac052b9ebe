/*
 * Loads the attack ability parameter master table and looks rows up by ID. Load copies each row's
 * ID and three integer values into a Data object and releases the table, and Get then searches the
 * resulting list.
 */
using System.Collections.Generic;

namespace Project.Data
{
    public sealed class MasterAttackAbilityParam
    {
        private List<Data> dataList = new List<Data>();

        public sealed class Data
        {
            public int ID
            {
                get;
                private set;
            }

            public int Val1
            {
                get;
                private set;
            }

            public int Val2
            {
                get;
                private set;
            }

            public int Val3
            {
                get;
                private set;
            }

            public Data(int id, int val1, int val2, int val3)
            {
                ID = id;
                Val1 = val1;
                Val2 = val2;
                Val3 = val3;
            }
        }

        public void Load()
        {
            Framework.Db db = new Framework.Db("Db/db_mst_attack_ability_param");

            for (int i = 0; i < db.Count; i++)
            {
                // The three values are read by column position 1 to 3 and stored as Val1 to Val3
                // in that order.
                Data data = new Data(
                    db.GetInt(i, 0), // ID
                    db.GetInt(i, 1), // 強化個別ID1
                    db.GetInt(i, 2), // 強化個別ID2
                    db.GetInt(i, 3)  // 強化個別ID3
                );
                dataList.Add(data);
            }

            db.Release();
        }

        /// <summary>
        /// Returns null for an unknown ID or before Load has run; on repeated IDs the first loaded
        /// row wins.
        /// </summary>
        public Data Get(int id)
        {
            return dataList.Find(x => x.ID == id);
        }
    }
}
