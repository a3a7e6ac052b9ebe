/*
 * Loads loop-routine battle script rows from a Framework.Db table into Data records, each pairing
 * a routine ID with a BaseBattleScriptData command. Rows without a positive ID in column 0 inherit
 * the most recent positive ID, so one routine spans several consecutive rows. Load appends to the
 * list, so a second call keeps the earlier rows.
 */
using Framework;
using Project.Define;
using System.Collections.Generic;

namespace Project.Data
{
    /// <summary>
    /// ループルーチンのスクリプト情報
    /// </summary>
    public sealed class BattleScriptLoopRoutineData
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
            // Rows before the first positive ID get ID 0.
            int id = 0;
            for (int i = 0; i < db.Count; i++)
            {
                int cellId = db.GetInt(i, 0);
                // Example: column 0 values 5, 0, 0, 7 give IDs 5, 5, 5, 7.
                if (0 < cellId)
                {
                    id = cellId;
                }

                // Column 2 is divided by 100, so a stored 250 becomes 2.5. Column 6 counts as true
                // only when it is exactly 1.
                Data data = new Data(
                     id,
                     (BaseBattleScriptData.Command)db.GetInt(i, 1),
                     db.GetInt(i, 2) / 100f, // 経過時間は1%単位で取得
                     db.GetInt(i, 3),
                     db.GetInt(i, 4),
                     db.GetInt(i, 5),
                     db.GetInt(i, 6) == 1);
                dataList.Add(data);
            }
            // The Db is released only after every row has been turned into a Data record.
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
            // Callers receive the live list, so any change they make alters this object's data.
            return dataList;
        }

        /// <summary> データ </summary>
        private List<Data> dataList = new List<Data>();

        /// <summary>
        /// バトルパートのスクリプト情報
        /// </summary>
        public sealed class Data : BaseBattleScriptData
        {
            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="id">シート上で設定したID</param>
            /// <param name="command">処理を行うコマンド</param>
            /// <param name="elapsed">経過時間</param>
            /// <param name="unitId">キャラクターID</param>
            /// <param name="skillId">スキルID</param>
            /// <param name="level">レベル</param>
            /// <param name="isOverride">上書き判定</param>
            public Data(int id, Command command, float elapsed, int unitId, int skillId, int level, bool isOverride) : base(command, elapsed, unitId, skillId, level, isOverride)
            {
                ID = id;
            }

            /// <summary>
            /// シート上で設定したID
            /// </summary>
            public int ID { get; private set; }
        }
    }
}
