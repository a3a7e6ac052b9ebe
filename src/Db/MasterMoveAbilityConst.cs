namespace Project.Db
{
	/// <summary>
	/// コマンド:GetMoveAbilityData 移動時発動効果定数
	/// </summary>
	public sealed class MasterMoveAbilityConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// Columns 0 to 4, the same layout as the disappear ability table.
			/// </summary>
			ID,				// 移動時発動効果ID
			NameTextID,		// 効果名テキストID
			DescriptTextID,	// 効果説明テキストID
			EffectRID,		// エフェクトリソースID
			Se1RID,			// SE1リソースID
		}

		/// <summary>ID (0 means none)</summary>
		public enum ABILITY_ID
		{
			Dash = 1,
			DamageCut = 2,
		}
	}
}
