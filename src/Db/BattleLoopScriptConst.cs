namespace Project.Db
{
    /// <summary>
    /// バトルループシナリオ定数テーブル
    /// </summary>
    public sealed class BattleLoopScriptConst
    {
        /// <summary>
        /// The enum order gives the column index within each loop script row.
        /// </summary>
        public enum COLUMN
        {
            ID,             // ID

            /// <summary>
            /// Command values skip 4.
            /// </summary>
            Command,        // コマンド種類（0.召喚,1.移動,2.スキル使用,3.攻撃,5.待機）
            Elapsed,        // 経過時間
            UnitID,         // ユニットID
            SkillID,        // スキルID
            Level,          // レベル
            IsOverride,     // 新しいアタックに上書きするかどうか
        }
    }
}
