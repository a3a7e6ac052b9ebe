/*
 * Maps a player level to a turn count, reading the level from column 0 and the turn count from
 * column 1 of each row.
 */
using System.Collections.Generic;
using Framework;

namespace Project.Data
{
    public sealed class MasterPunishmentTurn
    {
        public sealed class Data
        {
            public int PlayerLevel { get; private set; }
            public int Turn { get; private set; }

            public Data(int playerLevel, int turn)
            {
                PlayerLevel = playerLevel;
                Turn = turn;
            }
        }

        private List<Data> dataList = new List<Data>();

        public void Load()
        {
            var db = new Framework.Db("Db/db_mst_punishment_turn");
            for (int i = 0; i < db.Count; i++)
            {
                var data = new Data(db.GetInt(i, 0), db.GetInt(i, 1));

                dataList.Add(data);
            }
            db.Release();
        }

        /// <summary>
        /// Searches by PlayerLevel, not by position; a level missing from the table returns null,
        /// and a repeated level returns its first row.
        /// </summary>
        public Data Get(int level) { return dataList.Find(x => x.PlayerLevel == level); }
    }
}
