/*
 * Loads one column of text IDs in row order and maps an identifier to one of them by using the
 * identifier's integer value as a list index.
 */
using Project.Db;
using System.Collections.Generic;

namespace Project.Data
{
    /// <summary>
    /// バトル専用テキスト
    /// </summary>
    public sealed class MasterBattleText
    {
        /// <summary>
        /// 受け皿
        /// </summary>
        private List<int> textIdList = new List<int>();

        /// <summary>
        /// 読み込み
        /// </summary>
        public void Load()
        {
            var db = new Framework.Db("Db/db_mst_battle_text");

            for(int i = 0; i < db.Count; i++)
            {
                textIdList.Add(db.GetInt(i, 0));
            }

            db.Release();
        }

        /// <summary>
        /// 識別子からテキストIDを返す
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int Get(MasterBattleTextConst.ROW id)
        {
            // The identifier's value must equal the row position: a value of 4 reads the fifth
            // loaded row. A value at or past the loaded count throws ArgumentOutOfRangeException.
            return textIdList[(int)id];
        }
    }
}
