namespace Project.Db
{
	/// <summary>
	/// コマンド:GetMoveAbilityParamData 移動時発動効果パラメーター定数
	/// </summary>
	public sealed class MasterMoveAbilityParamConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// ID at column 0 matches the move ability ID, with three values at 1 to 3.
			/// </summary>
			ID,		// 移動時発動効果ID
			Val1,	// 値1
			Val2,	// 値2
			Val3,	// 値3
		}
	}
}
