namespace Project.Db
{
    /// <summary>
    /// 実績キャラクター定数テーブル
    /// </summary>
    public sealed class MasterAchievementCharacterConst
    {
        /// <summary>
        /// Links achievements to characters by ID.
        /// </summary>
        public enum COLUMN
        {
            ID,             // ID
            CharacterID,    // キャラクターID
        }
    }
}
