/*
 * Loads reward table rows in which one ID can appear on several rows, each row holding a reward
 * card ID, a value and a unit lot ID.
 */
using System.Collections.Generic;
using Framework;

namespace Project.Data
{
    public sealed class MasterRewardTable
    {
        public sealed class Data
        {
            public int ID { get; private set; }
            public int RewardCardID { get; private set; }
            public int Val { get; private set; }
            public int RewardUnitLotID { get; private set; }

            public Data(int id, int rewardCardId, int val, int rewardUnitLotId)
            {
                ID = id;
                RewardCardID = rewardCardId;
                Val = val;
                RewardUnitLotID = rewardUnitLotId;
            }
        }

        private List<Data> dataList = new List<Data>();

        public void Load()
        {
            var db = new Framework.Db("Db/db_mst_reward_table");
            for (int i = 0; i < db.Count; i++)
            {
                var data = new Data(db.GetInt(i, 0), db.GetInt(i, 1), db.GetInt(i, 2), db.GetInt(i, 3));

                dataList.Add(data);
            }
            db.Release();
        }

        /// <summary>
        /// Returns a new list of every row sharing the ID, in table order; an unknown ID gives an
        /// empty list, not null.
        /// </summary>
        public List<Data> Get(int id) { return dataList.FindAll(x => x.ID == id); }
    }
}
