/*
 * Loads every row of the db_mst_achievement data into an in-memory list and answers queries over
 * it. Load must run before GetAll or GetFromConditionType; until then both see an empty list
 * rather than failing. Each row becomes one Data record whose properties are set only through its
 * constructor. The condition column is cast to ConditionType so callers can filter rows by the
 * kind of goal they track.
 */
using Project.Db;
using System.Collections.Generic;

namespace Project.Data
{
    /// <summary>
    /// アチーブメント
    /// </summary>
    public sealed class MasterAchievement
    {
        /// <summary>
        /// 条件の種類
        /// </summary>
        public enum ConditionType
        {
            /// <summary>
            /// None takes 0 and each later member counts up by one, so the stored integer picks a
            /// member by position: 1 is ReadStory, 3 is PunishmentPlayCount, 10 is PlayerRankMax.
            /// Inserting or reordering members shifts every value after them.
            /// </summary>
            None,

            /// <summary>
            /// ストーリーを読む
            /// </summary>
            ReadStory,

            /// <summary>
            /// バトルに勝つ
            /// </summary>
            BattleWinCount,

            /// <summary>
            /// 指定回数の懲罰プレイ
            /// </summary>
            PunishmentPlayCount,

            /// <summary>
            /// キャラをクリアさせる
            /// </summary>
            CharacterClear,

            /// <summary>
            /// 懲罰ストーリーを読む
            /// </summary>
            PunishmentPerfect,

            /// <summary>
            /// コンティニューせずクリア
            /// </summary>
            NoContinueClear,

            /// <summary>
            /// 戦績評価Aを取る
            /// </summary>
            GameRankPerfectClear,

            /// <summary>
            /// ユニットを全て解放する
            /// </summary>
            AllUnitUnlock,

            /// <summary>
            /// 全てのキャラレベルが上限に達した
            /// </summary>
            AllCharacterLevelMax,

            /// <summary>
            /// プレイヤーランクが上限に達した
            /// </summary>
            PlayerRankMax,
        }

        /// <summary>
        /// 読み込み
        /// </summary>
        public void Load()
        {
            var db = new Framework.Db("Db/db_mst_achievement");

            for (int i = 0; i < db.Count; i++)
            {
                // Columns 0 to 5 feed the constructor in order: ID, condition, Val,
                // TargetCharacterID, TargetADVID and the SteamAPI string. Casting an int with no
                // matching member to ConditionType does not throw; it yields an unnamed value that
                // a query for any named member will not match.
                Data data = new Data
                (
                    db.GetInt(i, 0),

                    (ConditionType)db.GetInt(i, 1),

                    db.GetInt(i, 2),

                    db.GetInt(i, 3),

                    db.GetInt(i, 4),

                    db.GetStr(i, 5)
                );

                // dataList is never cleared, so a second Load appends a duplicate of every row.
                dataList.Add(data);
            }

            db.Release();
        }

        /// <summary>
        /// 全てのアチーブメントを取得
        /// </summary>
        /// <returns></returns>
        public List<Data> GetAll()
        {
            return dataList;
        }

        /// <summary>
        /// 条件タイプからアチーブメントを取得
        /// </summary>
        /// <param name="type">条件タイプ</param>
        /// <returns></returns>
        public List<Data> GetFromConditionType(ConditionType type)
        {
            // FindAll builds a new list on each call, so callers may change the result, unlike
            // GetAll, which hands back dataList itself.
            return dataList.FindAll(x => x.ConditionType == type);
        }

        /// <summary>
        /// 受け皿
        /// </summary>
        private List<Data> dataList = new List<Data>();

        public sealed class Data
        {
            public int ID { get; private set; }

            public ConditionType ConditionType { get; private set; }

            public int Val { get; private set; }

            public int TargetCharacterID { get; private set; }

            public int TargetADVID { get; private set; }

            public string SteamAPI { get; private set; }

            public Data(int id, ConditionType conditionType, int val, int targetCharaId, int targetAdvId, string steamApi)
            {
                ID = id;
                ConditionType = conditionType;
                Val = val;
                TargetCharacterID = targetCharaId;
                TargetADVID = targetAdvId;
                SteamAPI = steamApi;
            }
        }
    }
}
