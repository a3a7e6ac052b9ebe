namespace Project.Db
{
    /// <summary>
    /// マスター実績定数テーブル
    /// </summary>
    public sealed class MasterAchievementConst
    {
        /// <summary>
        /// Val is the number that ConditionType is checked against; SteamAPI holds the name used to
        /// unlock the Steam achievement.
        /// </summary>
        public enum COLUMN
        {
            ID,                     // ID
            ConditionType,          // 条件タイプ
            Val,                    // 判定用数値
            TargetCharacterID,      // 対象キャラクターID
            TargetAdvID,            // 対象ADVID
            SteamAPI,               // Steam実績解除API
        }
    }
}
