namespace Project.Db
{
    /// <summary>
    /// コマンド:GetBattleVoiceData 戦闘ボイス定数
    /// </summary>
    public sealed class MasterBattleVoiceConst
    {
        // カラム名
        public enum COLUMN
        {
            /// <summary>
            /// Columns number from 0 in declaration order, so ID is 0 and TurnVoiceID is 11; a new
            /// column belongs at the end or every later index moves.
            /// </summary>
            ID,						// 戦闘ボイスID
            PlayerCharacterID,		// プレイヤーキャラクターID
            EnemyCharacterID,		// 戦闘相手キャラクターID
            /// <summary>
            /// The Middle and Large damage voices follow the same naming as the damage images in
            /// the character resource table.
            /// </summary>
            MiddleDamageVoiceID,	// 会心ダメージボイスID
            LargeDamage1VoiceID,	// 攻略1ダメージボイスID
            LargeDamage2VoiceID,	// 攻略2ダメージボイスID
            LargeDamage3VoiceID,	// 攻略3ダメージボイスID
            LoseVoiceID,			// 負けボイスID
            SkillGaugeMaxVoiceID,	// スキル発動可能ボイスID
            UseSkillVoiceID,		// スキル発動ボイスID
            WinVoiceID,				// 勝利ボイスID
            TurnVoiceID,			// ターン開始ボイスID
        }
    }
}
