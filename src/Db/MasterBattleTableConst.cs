namespace Project.Db
{
    /// <summary>
    /// マスターバトルテーブル定数テーブル
    /// </summary>
    public sealed class MasterBattleTableConst
    {
        /// <summary>
        /// Normal and loop script RIDs point to the BattleNormalScript and BattleLoopScript tables;
        /// EnemyBaseLife is the starting value that RemainEnemyBaseLife is compared against.
        /// </summary>
        public enum COLUMN
        {
            ID,             // ID
            BattleStageID,  // バトルステージID
            CharacterID,    // キャラクターID
            BattleType,     // バトルタイプ
            EnemyBaseLife,  // 拠点HP
            PlayerBasePos,  // プレイヤー拠点位置
            EnemyBasePos,   // エネミー拠点位置
            BaseLevel,      // 拠点レベル
            NormalScriptRID,// ノーマルスクリプトのリソースID
            LoopScriptRID,  // ループスクリプトのリソースID
        }
    }
}
