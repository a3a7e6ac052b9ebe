/*
 * Names the column positions of the transition table: an ID, then the resource IDs of its fade-in
 * and fade-out textures.
 */
namespace Project.Db
{
    /// <summary>
    /// マスターアドベンチャートランジション定数テーブル
    /// </summary>
    public sealed class MasterAdventureTransitionConst
    {
        public enum COLUMN
        {
            ID,                 // ID
            FadeInTextureRID,   // フェードインテクスチャーリソースID
            FadeOutTextureRID,  // フェードアウトテクスチャーリソースID
        }
    }
}
