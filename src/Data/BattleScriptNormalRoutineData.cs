/*
 * Loads normal-routine battle script rows from a Framework.Db table into Data records that extend
 * BaseBattleScriptData with an enemy base life threshold and a loop routine ID. The threshold in
 * column 0 carries forward: a row with a zero or negative value reuses the last positive one,
 * grouping consecutive rows under it. Load appends to the same list on every call, and GetAll
 * hands out that list itself.
 */
using Framework;
using Project.Define;
using System.Collections.Generic;

namespace Project.Data
{
    /// <summary>
    /// 通常ルーチンのスクリプト情報
    /// </summary>
    public sealed class BattleScriptNormalRoutineData
    {
        /// <summary>
        /// スクリプトのロード
        /// </summary>
        /// <param name="fileName">
        /// ファイル名
        /// </param>
        public void Load(string fileName)
        {
            var db = new Framework.Db("Db/" + fileName);
            // Rows before the first positive threshold get 0.
            float life = 0;
            for (int i = 0; i < db.Count; i++)
            {
                // Column 0 is divided by 10000, so a stored 7550 becomes 0.755, a fraction of life
                // kept to two decimal places of a percent.
                float remainEnemyBaseLife = db.GetInt(i, 0) / 100f / 100f; // パーセンテージ(少数2位まで)
                // Example: column 0 values 8000, 0, 5000 give thresholds 0.8, 0.8, 0.5.
                if (0 < remainEnemyBaseLife)
                {
                    life = remainEnemyBaseLife;
                }

                // Column 1 is the loop routine ID taken as is. Column 3 is divided by 100, so 300
                // becomes 3.0. Column 7 counts as true only when it is exactly 1.
                Data data = new Data(
                    life,
                    db.GetInt(i, 1),
                    (BaseBattleScriptData.Command)db.GetInt(i, 2),
                    db.GetInt(i, 3) / 100f, // 経過時間は1%単位で取得
                    db.GetInt(i, 4),
                    db.GetInt(i, 5),
                    db.GetInt(i, 6),
                    db.GetInt(i, 7) == 1);
                dataList.Add(data);
            }
            db.Release();
        }

        /// <summary>
        /// データの取得
        /// </summary>
        /// <returns>
        /// 全データ
        /// </returns>
        public List<Data> GetAll()
        {
            // Returns the live list, not a copy.
            return dataList;
        }

        /// <summary> データ </summary>
        private List<Data> dataList = new List<Data>();

        /// <summary>
        /// 通常型のスクリプト情報
        /// </summary>
        public sealed class Data : BaseBattleScriptData
        {
            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="remainEnemyBaseLife">敵陣の残り体力</param>
            /// <param name="loopRoutineId">ループルーチンID</param>
            /// <param name="command">処理を行うコマンド</param>
            /// <param name="elapsed">経過時間</param>
            /// <param name="unitId">キャラクターID</param>
            /// <param name="skillId">スキルID</param>
            /// <param name="level">レベル</param>
            /// <param name="isOverride">上書き判定</param>
            public Data(float remainEnemyBaseLife, int loopRoutineId, Command command, float elapsed, int unitId, int skillId, int level, bool isOverride) : base(command, elapsed, unitId, skillId, level, isOverride)
            {
                RemainEnemyBaseLife = remainEnemyBaseLife;
                LoopRoutineID = loopRoutineId;
            }

            /// <summary>
            /// 敵陣の残り体力
            /// </summary>
            public float RemainEnemyBaseLife { get; private set; }

            /// <summary>
            /// ループルーチンID
            /// </summary>
            public int LoopRoutineID { get; private set; }
        }
    }
}
