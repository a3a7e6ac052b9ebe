/*
 * Loads the punishment table, fifteen columns per row, into Data rows and finds them by ID. Column
 * 4 is the only string; columns 11 to 14 fill the four reward slots of GaugeStepRewardID. GetAll
 * hands out the stored list itself, so changes made by callers show up in later Get calls.
 */
using System.Collections.Generic;
using Framework;

namespace Project.Data
{
    public sealed class MasterPunishmentTable
    {
        /// <summary>
        /// Each property has a private setter and is set once in the constructor, but the elements
        /// of the reward array can still be written by any code that holds the row.
        /// </summary>
        public sealed class Data
        {
            public int ID { get; private set; }
            public int PrefabRID { get; private set; }
            public int PlayerCharacterID { get; private set; }
            /// <summary>処罰対象キャラクター</summary>
            public int TargetCharacterID { get; private set; }
            /// <summary>スクリプトRID</summary>
            public string ScriptRID { get; private set; }
            /// <summary>前アドベンチャーパートID</summary>
            public int BeforeADVID { get; private set; }
            /// <summary>後アドベンチャーパートID</summary>
            public int AfterADVID { get; private set; }
            /// <summary>トランジションパターンID</summary>
            public int TransitionPatternID { get; private set; }
            /// <summary>ゲージ最大</summary>
            public int GaugeMax { get; private set; }
            /// <summary>第2ステップ境界</summary>
            public int Gauge2ndBorder { get; private set; }
            /// <summary>第3ステップ境界</summary>
            public int Gauge3rdBorder { get; private set; }
            /// <summary>各ステップ報酬ID</summary> 1ステップ目から順に格納してある
            public int[] GaugeStepRewardID { get; private set; } = new int[4];

            /// <summary>
            /// Reward IDs are stored in step order: index 0 is the first step, 1 the second, 2 the
            /// third and 3 the gauge maximum.
            /// </summary>
            public Data(int id, int prefabRID, int playerCharaId, int targetCharaId, string scriptRid, int beforeAdvId, int afterAdvId, int transitionPatternID, int gaugeMax, int gauge2ndBorder, int gauge3rdBorder, int gauge1stRewardId, int gauge2ndRewardId, int gauge3rdRewardId, int gaugeMaxRewardId)
            {
                ID = id;
                PrefabRID = prefabRID;
                PlayerCharacterID = playerCharaId;
                TargetCharacterID = targetCharaId;
                ScriptRID = scriptRid;
                BeforeADVID = beforeAdvId;
                AfterADVID = afterAdvId;
                TransitionPatternID = transitionPatternID;
                GaugeMax = gaugeMax;
                Gauge2ndBorder = gauge2ndBorder;
                Gauge3rdBorder = gauge3rdBorder;
                GaugeStepRewardID[0] = gauge1stRewardId;
                GaugeStepRewardID[1] = gauge2ndRewardId;
                GaugeStepRewardID[2] = gauge3rdRewardId;
                GaugeStepRewardID[3] = gaugeMaxRewardId;
            }
        }

        private List<Data> dataList = new List<Data>();

        public void Load()
        {
            var db = new Framework.Db("Db/db_mst_punishment_table");
            for (int i = 0; i < db.Count; i++)
            {
                // Arguments follow column order 0 to 14 exactly, so adding or moving a column
                // means editing this call and the constructor together.
                var data = new Data(db.GetInt(i, 0), db.GetInt(i, 1), db.GetInt(i, 2), db.GetInt(i, 3), db.GetStr(i, 4), db.GetInt(i, 5), db.GetInt(i, 6), db.GetInt(i, 7), db.GetInt(i, 8), db.GetInt(i, 9), db.GetInt(i, 10), db.GetInt(i, 11), db.GetInt(i, 12), db.GetInt(i, 13), db.GetInt(i, 14));

                dataList.Add(data);
            }
            db.Release();
        }

        /// <summary>
        /// First row with the matching ID, or null.
        /// </summary>
        public Data Get(int id) { return dataList.Find(x => x.ID == id); }
        public List<Data> GetAll() { return dataList; }
    }
}
