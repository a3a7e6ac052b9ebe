namespace Project.Db
{
	/// <summary>
	/// コマンド:GetSkillData スキル定数
	/// </summary>
	public sealed class MasterSkillConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// Columns 0 to 7.
			/// </summary>
			ID,				// スキルID
			NameTextID,		// スキル名テキストID
			DescriptTextID,	// 効果説明テキストID
			EffectType,		// 効果種類
			/// <summary>
			/// Two effect resources at 4 and 5, then two SE resources at 6 and 7.
			/// </summary>
			Effect1RID,		// エフェクトリソース
			Effect2RID,		// エフェクトリソース
			Se1RID,			// SE1リソースID
			Se2RID,			// SE2リソースID
		}
	}
}
