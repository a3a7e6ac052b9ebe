/*
 * Loads one Data per row, each holding a CharacterID, a NameTextID and four resource IDs, and lets
 * callers fetch a single row by ID. Load must run before Get. The record's properties are set only
 * by its constructor, and the list is private, so loaded entries are not changed afterwards
 * through this class.
 */
using Project.Db;
using System.Collections.Generic;

namespace Project.Data
{
    /// <summary>
    /// アドベンチャーに登場するキャラクター
    /// </summary>
    public sealed class MasterAdventureCharacter
    {
        /// <summary>
        /// 読み込み
        /// </summary>
        public void Load()
        {
            var db = new Framework.Db("Db/db_mst_adventure_character");

            for (int i = 0; i < db.Count; i++)
            {
                // Columns 0 to 6 map in order to id, characterId, nameTextId, thumbnailRid,
                // portraitRid, iconRid and mapRid. Swapping two columns in the data would silently
                // swap those values.
                Data data = new Data
                (
                    db.GetInt(i, 0),
                    db.GetInt(i, 1),

                    db.GetInt(i, 2),

                    db.GetInt(i, 3),

                    db.GetInt(i, 4),

                    db.GetInt(i, 5),

                    db.GetInt(i, 6)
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
            // Find returns the first row whose ID matches, or null when none does, so callers must
            // check the result before reading its fields.
            return dataList.Find(x => x.ID == id);
        }

        /// <summary>
        /// 受け皿
        /// </summary>
        private List<Data> dataList = new List<Data>();

        public sealed class Data
        {
            public int ID { get; private set; }

            public int CharacterID { get; private set; }

            public int NameTextID { get; private set; }

            public int ThumbnailRID { get; private set; }

            public int PortraitRID { get; private set; }

            public int IconRID { get; private set; }

            public int MapRID { get; private set; }

            public Data(int id, int characterId, int nameTextId, int thumbnailRid,
                        int portraitRid, int iconRid, int mapRid)
            {
                ID = id;
                CharacterID = characterId;
                NameTextID = nameTextId;
                ThumbnailRID = thumbnailRid;
                PortraitRID = portraitRid;
                IconRID = iconRid;
                MapRID = mapRid;
            }
        }
    }
}
