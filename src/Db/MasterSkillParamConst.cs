namespace Project.Db
{
	/// <summary>
	/// コマンド:GetSkillParamData スキルパラメーター定数
	/// </summary>
	public sealed class MasterSkillParamConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// ID and Level, columns 0 and 1, pick a row; the values are at 2 to 4.
			/// </summary>
			ID,		// スキルID
			Level,	// レベル
			Val1,	// 値1
			Val2,	// 値2
			Val3,	// 値3
		}
	}
}
