namespace Project.Db
{
    /// <summary>
    /// バトルノーマルシナリオ定数テーブル
    /// </summary>
    public sealed class BattleNormalScriptConst
    {
        /// <summary>
        /// A row whose RemainEnemyBaseLife is -1 counts as invalid. Otherwise the loop named by
        /// LoopRoutineID starts once the enemy base reaches that remaining HP.
        /// </summary>
        public enum COLUMN
        {
            RemainEnemyBaseLife,    // 残り敵拠点HP 指定された残り敵拠点HPになったとき、該当ループが発動する。-1の場合は無効行扱い。
            LoopRoutineID,          // ループルーチンID

            Command,                // コマンド種類（0.召喚,1.移動,2.スキル使用,3.攻撃,5.待機）
            Elapsed,                // 経過時間（秒）
            UnitID,                 // ユニットID
            SkillID,                // スキルID
            Level,                  // レベル
            IsOverride,             // 新しいアタックルーチンに上書きするかどうか
        }
    }
}
