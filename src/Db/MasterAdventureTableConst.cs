/*
 * Names the column positions of the adventure table, where each row pairs an ID with a script
 * resource ID.
 */
namespace Project.Db
{
    /// <summary>
    /// マスターアドベンチャーテーブル定数テーブル
    /// </summary>
    public sealed class MasterAdventureTableConst
    {
        public enum COLUMN
        {
            ID,             // ID
            ScriptRID,      // スクリプトリソースID
        }
    }
}
