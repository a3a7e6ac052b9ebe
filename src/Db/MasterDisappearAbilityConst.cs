namespace Project.Db
{
	/// <summary>
	/// コマンド:GetDisappearAbilityData 撃破時発動効果定数
	/// </summary>
	public sealed class MasterDisappearAbilityConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// Columns 0 to 4; unlike the defense table, there is only one SE column.
			/// </summary>
			ID,				// 撃破時発動効果ID
			NameTextID,		// 効果名テキストID
			DescriptTextID,	// 効果説明テキストID
			EffectRID,		// エフェクトリソースID
			Se1RID,			// SE1リソースID
		}

		/// <summary>ID (0 means none)</summary>
		public enum ABILITY_ID
		{
			AttackSpeedUp = 1,
			RandomSummon = 2,
			ManaRecovery = 3,
		}
	}
}
