namespace Project.Db
{
	/// <summary>
	/// コマンド:GetOtherAbilityData その他発動効果定数
	/// </summary>
	public sealed class MasterOtherAbilityConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// This table has no effect resource column; Se1RID is column 3.
			/// </summary>
			ID,				// その他発動効果ID
			NameTextID,		// 効果名テキストID
			DescriptTextID,	// 効果説明テキストID
			Se1RID,			// SE1リソースID
		}

		/// <summary>ID (0 means none)</summary>
		public enum ABILITY_ID
		{
			CostAddition = 1,
			HandCardAddPower = 2,
		}
	}
}
