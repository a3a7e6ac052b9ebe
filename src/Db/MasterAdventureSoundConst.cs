namespace Project.Db
{
    /// <summary>
    /// マスターアドベンチャーサウンド定数テーブル
    /// </summary>
    public sealed class MasterAdventureSoundConst
    {
        /// <summary>
        /// Maps the sound IDs used in adventure scripts to resources.
        /// </summary>
        public enum COLUMN
        {
            ID,     // ID
            RID,    // リソースID
        }
    }
}
