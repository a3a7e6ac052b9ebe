/*
 * Loads reward card rows and finds them by ID, returning null when no row matches.
 */
using System.Collections.Generic;
using Framework;

namespace Project.Data
{
    public sealed class MasterRewardCard
    {
        public enum EffectType
        {
            None = 0,
            /// <summary>お金</summary> 文字通り
            Money,
            /// <summary>キャラクターレベルアップ</summary> 対象キャラクターのレベルを加算
            CharacterLevelUp,
            /// <summary>ユニット</summary> 報酬受け取りポップアップで選択肢を表示
            Unit,
        }

        public sealed class Data
        {
            public int ID { get; private set; }
            public string RID { get; private set; }
            public int Flag { get; private set; }
            public int CardNum { get; private set; }
            public EffectType EffectType { get; private set; }
            public int MessageTextID { get; private set; }

            public Data(int id, string rid, int flag, int cardNum, EffectType effectType, int messageTextId)
            {
                ID = id;
                RID = rid;
                Flag = flag;
                CardNum = cardNum;
                EffectType = effectType;
                MessageTextID = messageTextId;
            }
        }

        private List<Data> dataList = new List<Data>();

        public void Load()
        {
            var db = new Framework.Db("Db/db_mst_reward_card");
            for (int i = 0; i < db.Count; i++)
            {
                // Columns are not read in constructor order: column 2 is EffectType, column 3
                // Flag, column 4 CardNum and column 5 MessageTextID. A row of 7, rid, 2, 5, 3, 9
                // thus gives EffectType CharacterLevelUp, Flag 5, CardNum 3 and MessageTextID 9.
                var data = new Data(db.GetInt(i, 0), db.GetStr(i, 1), db.GetInt(i, 3), db.GetInt(i, 4), (EffectType)db.GetInt(i, 2), db.GetInt(i, 5));

                dataList.Add(data);
            }
            db.Release();
        }

        /// <summary>
        /// Linear search; the first row with a matching ID wins.
        /// </summary>
        public Data Get(int id) { return dataList.Find(x => x.ID == id); }
    }
}
