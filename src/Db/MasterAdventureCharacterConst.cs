namespace Project.Db
{
    /// <summary>
    /// マスターアドベンチャーキャラクター定数テーブル
    /// </summary>
    public sealed class MasterAdventureCharacterConst
    {
        /// <summary>
        /// Each entry holds resource IDs for the images of one adventure character, plus its name
        /// text ID.
        /// </summary>
        public enum COLUMN
        {
            ID,             // ID
            CharacterID,    // キャラクターID
            NameTextID,     // 名前テキストID
            ThumbnailRID,   // サムネイルリソースID
            PortraitRID,    // ポートレートリソースID
            IconRID,        // アイコンリソースID
            MapRID,         // マップアイコンリソースID
        }
    }
}
