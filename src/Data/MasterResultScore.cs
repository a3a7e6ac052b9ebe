/*
 * Loads result score rows, each an ID followed by nine point values in columns 1 to 9, and returns
 * the row whose ID equals the given charaId. The class only stores these numbers and combines none
 * of them.
 */
using System.Collections.Generic;
using Framework;

namespace Project.Data
{
    public sealed class MasterResultScore
    {
        /// <summary>
        /// Properties map one to one onto columns: ID 0, BasePoint 1, ClearPoint 2,
        /// PhaseProgressBasePoint 3, NormalBattleBasePoint 4, EliteBattleBasePoint 5,
        /// BossBattleBasePoint 6, MoneyObtainBasePoint 7, CardObtainBasePoint 8, NoContinuePoint 9.
        /// </summary>
        public sealed class Data
        {
            public int ID { get; private set; }
            public int BasePoint { get; private set; }
            public int ClearPoint { get; private set; }
            public int PhaseProgressBasePoint { get; private set; }
            public int NormalBattleBasePoint { get; private set; }
            public int EliteBattleBasePoint { get; private set; }
            public int BossBattleBasePoint { get; private set; }
            public int MoneyObtainBasePoint { get; private set; }
            public int CardObtainBasePoint { get; private set; }
            public int NoContinuePoint { get; private set; }

            public Data(int id, int basePoint, int clearPoint, int phaseProgressBasePoint, int normalBattleBasePoint, int eliteBattleBasePoint, int bossBattleBasePoint, int moneyObtainBasePoint, int cardObtainBasePoint, int noContinuePoint)
            {
                ID = id;
                BasePoint = basePoint;
                ClearPoint = clearPoint;
                PhaseProgressBasePoint = phaseProgressBasePoint;
                NormalBattleBasePoint = normalBattleBasePoint;
                EliteBattleBasePoint = eliteBattleBasePoint;
                BossBattleBasePoint = bossBattleBasePoint;
                MoneyObtainBasePoint = moneyObtainBasePoint;
                CardObtainBasePoint = cardObtainBasePoint;
                NoContinuePoint = noContinuePoint;
            }
        }

        private List<Data> dataList = new List<Data>();

        public void Load()
        {
            var db = new Framework.Db("Db/db_mst_result_score");
            for (int i = 0; i < db.Count; i++)
            {
                // Every argument is an int, so a swapped argument would still compile; keep the
                // order identical to the constructor.
                var data = new Data(db.GetInt(i, 0), db.GetInt(i, 1), db.GetInt(i, 2), db.GetInt(i, 3), db.GetInt(i, 4), db.GetInt(i, 5), db.GetInt(i, 6), db.GetInt(i, 7), db.GetInt(i, 8), db.GetInt(i, 9));

                dataList.Add(data);
            }
            db.Release();
        }

        /// <summary>
        /// Returns the first row whose ID equals charaId, or null.
        /// </summary>
        public Data Get(int charaId) { return dataList.Find(x => x.ID == charaId); }
    }
}
