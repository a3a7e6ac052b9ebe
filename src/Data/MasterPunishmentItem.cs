/*
 * Loads punishment item rows of eight columns and returns them by ID or as the whole list. Columns
 * 0 to 4 are integers, column 5 is cast to EventType and columns 6 and 7 are sprite names, in the
 * same order as the constructor's parameters.
 */
using System.Collections.Generic;
using Framework;

namespace Project.Data
{
    public sealed class MasterPunishmentItem
    {
        /// <summary>
        /// Values come from an integer column by a plain cast, so a number outside the listed
        /// members is kept as an unnamed EventType rather than rejected.
        /// </summary>
        public enum EventType
        {
            /// <summary>未設定</summary>
            None = 0,
            /// <summary>ICE</summary>
            Ice,
            /// <summary>FEATHER</summary>
            Feather,
            /// <summary>HAND</summary>
            Hand,
            /// <summary>ROLL</summary>
            Roll,
            /// <summary>CHEMICAL</summary>
            Chemical,
            /// <summary>BALL</summary>
            Ball,
            /// <summary>SLIME</summary>
            Slime,
        }

        public sealed class Data
        {
            public int ID { get; private set; }
            public int NameTextID { get; private set; }
            public int DescriptTextID { get; private set; }
            public int PlayerRank { get; private set; }
            public int BasePoint { get; private set; }
            public EventType EventType { get; private set; }
            public string CardSpriteName{ get; private set; }
            public string IconSpriteName{ get; private set; }

            public Data(int id, int nameTextId, int descriptTextId, int playerRank, int basePoint, EventType eventType, string cardSpriteName, string iconSpriteName)
            {
                ID = id;
                NameTextID = nameTextId;
                DescriptTextID = descriptTextId;
                PlayerRank = playerRank;
                BasePoint = basePoint;
                EventType = eventType;
                CardSpriteName = cardSpriteName;
                IconSpriteName = iconSpriteName;
            }
        }

        private List<Data> dataList = new List<Data>();

        public void Load()
        {
            var db = new Framework.Db("Db/db_mst_punishment_item");
            for (int i = 0; i < db.Count; i++)
            {
                var data = new Data(db.GetInt(i, 0), db.GetInt(i, 1), db.GetInt(i, 2), db.GetInt(i, 3), db.GetInt(i, 4), (EventType)db.GetInt(i, 5), db.GetStr(i,6), db.GetStr(i,7));

                dataList.Add(data);
            }
            db.Release();
        }

        /// <summary>
        /// Returns the first row with a matching ID, or null when none matches.
        /// </summary>
        public Data Get(int id) { return dataList.Find(x => x.ID == id); }
        /// <summary>
        /// Returns the stored list itself, not a copy, so a caller that adds or removes entries
        /// changes what Get finds afterwards.
        /// </summary>
        public List<Data> GetAll() { return dataList; }
    }
}
