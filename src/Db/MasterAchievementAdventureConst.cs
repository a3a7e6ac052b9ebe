namespace Project.Db
{
    /// <summary>
    /// 実績アドベンチャー定数テーブル
    /// </summary>
    public sealed class MasterAchievementAdventureConst
    {
        /// <summary>
        /// Links achievements to adventures by ID.
        /// </summary>
        public enum COLUMN
        {
            ID,             // ID
            AdventureID,    // アドベンチャーID
        }
    }
}
