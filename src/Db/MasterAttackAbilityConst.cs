namespace Project.Db
{
    /// <summary>
    /// マスター攻撃アビリティ定数テーブル
    /// </summary>
    public sealed class MasterAttackAbilityConst
    {
        /// <summary>
        /// Effect and SE columns hold resource IDs, and the texts are looked up by their IDs.
        /// </summary>
        public enum COLUMN
        {
            ID,             // ID
            NameTextID,     // 名前テキストID
            DescriptTextID, // 説明テキストID
            Effect1RID,     // エフェクト1リソースID
            Effect2RID,     // エフェクト2リソースID
            Se1RID,         // SE1リソースID
        }
    }
}
