/*
 * Loads unit lot rows, several per lot ID, and draws distinct units from a lot. GetLottedUnitList
 * takes the lot's rows from Get, skips units the cache reports as locked for the player character,
 * and then draws them weighted by LotRate.
 */
using System.Collections.Generic;
using Framework;

namespace Project.Data
{
    public sealed class MasterRewardUnitLotTable
    {
        public sealed class Data
        {
            public int ID { get; private set; }
            public int UnitID { get; private set; }
            public int LotRate { get; private set; }

            public Data(int id, int unitId, int lotRate)
            {
                ID = id;
                UnitID = unitId;
                LotRate = lotRate;
            }
        }

        private List<Data> dataList = new List<Data>();

        public void Load()
        {
            var db = new Framework.Db("Db/db_mst_reward_unit_lot_table");
            for (int i = 0; i < db.Count; i++)
            {
                var data = new Data(db.GetInt(i, 0), db.GetInt(i, 1), db.GetInt(i, 2));

                dataList.Add(data);
            }
            db.Release();
        }

        public List<Data> Get(int id) { return dataList.FindAll(x => x.ID == id); }

        public List<int> GetLottedUnitList(int id,
            int num,
            int playerCharacterId,
            SystemCacheData cache)
        {
            List<int> unitList = new List<int>();
            List<int> resultUnitList = new List<int>();
            foreach (var param in this.Get(id))
            {
                if (!cache.IsUnlockUnit(param.UnitID, playerCharacterId)) continue;

                // Each unit is added LotRate times, so a unit with rate 3 is three times as likely
                // as one with rate 1 to come first; a rate of 0 or less adds nothing.
                for (int i = 0; i < param.LotRate; i++)
                {
                    unitList.Add(param.UnitID);
                }
            }

            // シャッフル
            for (int i = 0; i < unitList.Count; i++)
            {
                int tempUnitId = unitList[i];
                // Range with int arguments excludes its upper bound, so the index runs from i to
                // Count - 1, giving a Fisher-Yates shuffle.
                int randomIndex = UnityEngine.Random.Range(i, unitList.Count);
                unitList[i] = unitList[randomIndex];
                unitList[randomIndex] = tempUnitId;
            }

            // 指定個数分、重複なく排出する
            for (int i = 0; i < num; i++)
            {
                if (unitList.Count <= 0) break;

                int unitId = unitList[0];
                resultUnitList.Add(unitId);
                // Removing every copy keeps picks distinct: with pool A A A B and num 2 the result
                // is A then B, or B then A. Fewer than num units come back when the pool runs out.
                unitList.RemoveAll(x => x == unitId);
            }

            return resultUnitList;
        }
    }
}
