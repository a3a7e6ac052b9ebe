namespace Project.Db
{
	/// <summary>
	/// コマンド:GetDefenseAbilityParamData 防衛時発動効果パラメーター定数
	/// </summary>
	public sealed class MasterDefenseAbilityParamConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// ID at column 0 matches the ID in the defense ability table, and Val1 sits at 1.
			/// </summary>
			ID,		// 防衛時発動効果ID
			Val1,	// 値1
		}
	}
}
