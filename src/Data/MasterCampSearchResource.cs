/*
 * Loads rows pairing an ID with a CharacterID and a BgRID, and answers two kinds of query: one row
 * by ID, or every row for a character. Both search the same list filled by Load, so Load must run
 * first.
 */
using Project.Db;
using System.Collections.Generic;

namespace Project.Data
{
    /// <summary>
    /// キャラ探索で使用するリソース
    /// </summary>
    public sealed class MasterCampSearchResource
    {
        /// <summary>
        /// 読み込み
        /// </summary>
        public void Load()
        {
            var db = new Framework.Db("Db/db_mst_camp_search_resource");

            for (int i = 0; i < db.Count; i++)
            {
                Data data = new Data
                (
                    db.GetInt(i, 0),

                    db.GetInt(i, 1),

                    db.GetInt(i, 2)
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
            // Single match by ID: the first in loaded order, or null if there is none.
            return dataList.Find(x => x.ID == id);
        }

        /// <summary>
        /// キャラIDから取得する
        /// </summary>
        /// <param name="id">リクエストキャラIDに合致しているデータリストを返す</param>
        /// <returns></returns>
        public List<Data> GetFromCharacterID(int id)
        {
            // Matches on CharacterID rather than ID and returns a new list on each call. If
            // character 5 owns rows 2 and 7, both come back in loaded order; an unknown character
            // gives an empty list.
            return dataList.FindAll(x => x.CharacterID == id);
        }

        /// <summary>
        /// 受け皿
        /// </summary>
        private List<Data> dataList = new List<Data>();

        public sealed class Data
        {
            public int ID { get; private set; }
            
            public int CharacterID { get; private set; }

            public int BgRID { get; private set; }

            public Data(int id, int characterId, int bgRid)
            {
                ID = id;
                CharacterID = characterId;
                BgRID = bgRid;
            }
        }
    }
}
