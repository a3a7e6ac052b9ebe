namespace Project.Db
{
	/// <summary>
	/// コマンド:GetDisappearAbilityParamData 撃破時発動効果パラメーター定数
	/// </summary>
	public sealed class MasterDisappearAbilityParamConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// ID at column 0 matches the disappear ability ID, followed by three values at 1 to 3.
			/// </summary>
			ID,		// 撃破時発動効果ID
			Val1,	// 値1
			Val2,	// 値2
			Val3,	// 値3
		}
	}
}
