/*
 * Loads rows that each name a stage, a character, a BattleType, the enemy base's life, both base
 * positions, a base level and two script RIDs. Get returns one row by ID and GetAll returns the
 * whole list. Load must run before either. Positions are stored as integers scaled down by 100.
 */
using Project.Db;
using System.Collections.Generic;

namespace Project.Data
{
    /// <summary>
    /// バトルの進行を管理する
    /// </summary>
    public sealed class MasterBattleTable
    {
        /// <summary>
        /// Values are set explicitly, so stored integers map 1 to Normal, 2 to Elite and 3 to Boss
        /// regardless of member order.
        /// </summary>
        public enum BattleType
        {
            None = 0,
            Normal = 1,
            Elite = 2,
            Boss = 3,
        }

        /// <summary>
        /// 読み込み
        /// </summary>
        public void Load()
        {
            var db = new Framework.Db("Db/db_mst_battle_table");

            for (int i = 0; i < db.Count; i++)
            {
                // Columns 5 and 6 are multiplied by 0.01f, so a stored 250 becomes a position of
                // 2.5f. Columns 8 and 9 are strings read with GetStr, while all others are read
                // with GetInt.
                Data data = new Data
                (
                    db.GetInt(i, 0),

                    db.GetInt(i, 1),

                    db.GetInt(i, 2),

                    (BattleType)db.GetInt(i, 3),

                    db.GetInt(i, 4),

                    db.GetInt(i, 5) * 0.01f,
                    
                    db.GetInt(i, 6) * 0.01f,

                    db.GetInt(i, 7),

                    db.GetStr(i, 8),

                    db.GetStr(i, 9)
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
            // Returns null for an unknown ID, or the first loaded row when an ID repeats.
            return dataList.Find(x => x.ID == id);
        }

        /// <summary>
        /// 一覧取得
        /// </summary>
        /// <returns></returns>
        public List<Data> GetAll()
        {
            // The returned list is dataList itself, so changes made by a caller are seen by later
            // Get calls.
            return dataList;
        }

        /// <summary>
        /// 受け皿
        /// </summary>
        private List<Data> dataList = new List<Data>();

        public sealed class Data
        {
            public int ID { get; private set; }

            public int BattleStageID { get; private set; }

            public int CharacterID { get; private set; }

            public BattleType BattleType { get; private set; }

            public int EnemyBaseLife { get; private set; }

            public float PlayerBasePos { get; private set; }

            public float EnemyBasePos { get; private set; }

            public int BaseLevel { get; private set; }

            public string NormalRoutineScriptRID { get; private set; }

            public string LoopRoutineScriptRID { get; private set; }

            public Data(int id, int battleStageId, int characterId, BattleType battleType,
                        int enemyBaseLife, float playerBasePos, float enemyBasePos, int baseLevel,
                        string normalRoutineScriptRid, string loopRoutineScriptRid)
            {
                ID = id;
                BattleStageID = battleStageId;
                CharacterID = characterId;
                BattleType = battleType;
                EnemyBaseLife = enemyBaseLife;
                PlayerBasePos = playerBasePos;
                EnemyBasePos = enemyBasePos;
                BaseLevel = baseLevel;
                NormalRoutineScriptRID = normalRoutineScriptRid;
                LoopRoutineScriptRID = loopRoutineScriptRid;
            }
        }
    }
}
