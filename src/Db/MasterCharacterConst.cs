namespace Project.Db
{
	/// <summary>
	/// コマンド:GetCharacterData キャラクター定数
	/// </summary>
	public sealed class MasterCharacterConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// Columns run from 0 to 12; UnlockClearCharacterNum is last at 12.
			/// </summary>
			ID,								// キャラクターID
			NameTextID,						// 名前テキストID
			CountryPrincessTextID,			// 国・姫表記テキストID
			ProfileTextID,					// プロファイルテキストID
			RecommendPlayerRank,			// 推奨プレイヤーランク
			Money,							// レベル1時所持金
			Skill,							// スキルID
			/// <summary>
			/// BattleInitSkillGauge is a ratio, while SkillGaugeMax at column 8 is the full value.
			/// </summary>
			BattleInitSkillGauge,			// 戦闘開始時スキルゲージ割合
			SkillGaugeMax,					// スキルゲージ最大値
			/// <summary>
			/// The three recovery amounts at 9 to 11 are read one per trigger: time elapsed, unit
			/// card use, enemy unit kill.
			/// </summary>
			SkillRecoveryValueTimeElapsed,	// スキルゲージ回復量(経過時間)
			SkillRecoveryValueUseUnitCard,	// スキルゲージ回復量(ユニットカード使用)
			SkillRecoveryValueEnemyUnitKill,// スキルゲージ回復量(敵ユニット撃破)
			UnlockClearCharacterNum,		// 解禁に必要なクリア済みキャラクター数
		}
	}
}
