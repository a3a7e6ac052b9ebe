/*
 * Loads rows pairing an ID with a CharacterID and returns all pairs sharing an ID, so one ID may
 * list several characters. Load has to run first. Rows keep their loaded order, and that order
 * carries into each Get result.
 */
using Project.Db;
using System.Collections.Generic;

namespace Project.Data
{
    /// <summary>
    /// アチーブメントのキャラクター
    /// </summary>
    public sealed class MasterAchievementCharacter
    {
        /// <summary>
        /// 読み込み
        /// </summary>
        public void Load()
        {
            var db = new Framework.Db("Db/db_mst_achievement_character");

            for (int i = 0; i < db.Count; i++)
            {
                Data data = new Data
                (
                    db.GetInt(i, 0),
                    db.GetInt(i, 1)
                );

                // Rows are appended and never removed, so repeated Load calls leave duplicates
                // that Get then returns twice.
                dataList.Add(data);
            }

            db.Release();
        }

        /// <summary>
        /// 取得
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public List<Data> Get(int id)
        {
            // It returns an empty list when nothing matches.
            return dataList.FindAll(x => x.ID == id);
        }

        /// <summary>
        /// 受け皿
        /// </summary>
        private List<Data> dataList = new List<Data>();

        public sealed class Data
        {
            public int ID { get; private set; }

            public int CharacterID { get; private set; }

            public Data(int id, int characterId)
            {
                ID = id;
                CharacterID = characterId;
            }
        }
    }
}
