namespace Project.Db
{
    /// <summary>
    /// マスターバトルステージ定数テーブル
    /// </summary>
    public sealed class MasterBattleStageConst
    {
        /// <summary>
        /// LevelName links a stage to its level design data.
        /// </summary>
        public enum COLUMN
        {
            ID,     // ID
            LevelName,  // レベルデザイン用の名前
        }
    }
}
