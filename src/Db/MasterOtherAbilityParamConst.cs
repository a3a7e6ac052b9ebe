namespace Project.Db
{
	/// <summary>
	/// コマンド:GetOtherAbilityParamData その他発動効果パラメーター定数
	/// </summary>
	public sealed class MasterOtherAbilityParamConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// One value column, at 1.
			/// </summary>
			ID,		// その他発動効果ID
			Val1,	// 値1
		}
	}
}
