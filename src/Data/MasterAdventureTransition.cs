/*
 * Loads rows holding an ID and two texture RIDs, one for fade-in and one for fade-out, and returns
 * the row for an ID. Load must run first, since Get only searches what Load has added.
 */
using Project.Db;
using System.Collections.Generic;

namespace Project.Data
{
    /// <summary>
    /// ADVシーンでのフェードイン・フェードアウトの画像
    /// </summary>
    public sealed class MasterAdventureTransition
    {
        /// <summary>
        /// 読み込み
        /// </summary>
        public void Load()
        {
            var db = new Framework.Db("Db/db_mst_adventure_transition");

            for (int i = 0; i < db.Count; i++)
            {
                // Column 1 feeds FadeInTextureRID and column 2 FadeOutTextureRID, so their order
                // in the data decides which image is used for each direction.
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
            // Yields null for an ID that is not present.
            return dataList.Find(x => x.ID == id);
        }

        /// <summary>
        /// 受け皿
        /// </summary>
        private List<Data> dataList = new List<Data>();

        public sealed class Data
        {
            public int ID { get; private set; }

            public int FadeInTextureRID { get; private set; }

            public int FadeOutTextureRID { get; private set; }

            public Data(int id, int fadeInTextureRID, int fadeOutTextureRID)
            {
                ID = id;
                FadeInTextureRID = fadeInTextureRID;
                FadeOutTextureRID = fadeOutTextureRID;
            }
        }
    }
}
