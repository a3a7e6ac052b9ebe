namespace Project.Db
{
    /// <summary>
    /// マスターアドベンチャー立ち絵定数テーブル
    /// </summary>
    public sealed class MasterAdventureStillConst
    {
        /// <summary>
        /// StillType groups the portraits that this table maps from ID to resource.
        /// </summary>
        public enum COLUMN
        {
            ID,         // ID
            RID,        // リソースID
            StillType,  // 立ち絵タイプ
        }
    }
}
