namespace Project.Db
{
	/// <summary>
	/// コマンド:GetDefenseAbilityData 防衛時発動効果定数
	/// </summary>
	public sealed class MasterDefenseAbilityConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// Columns 0 to 5; the two SE resource IDs come last.
			/// </summary>
			ID,				// 防衛時発動効果ID
			NameTextID,		// 効果名テキストID
			DescriptTextID,	// 効果説明テキストID
			EffectRID,		// エフェクトリソースID
			Se1RID,			// SE1リソースID
			Se2RID,			// SE2リソースID
		}

		/// <summary>ID (0 means none)</summary>
		public enum ABILITY_ID
		{
			Shield = 1,
			DamageRefrection = 2,
		}
	}
}
