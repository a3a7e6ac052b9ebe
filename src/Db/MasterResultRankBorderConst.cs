namespace Project.Db
{
	/// <summary>
	/// コマンド:GetResultRankBorderData リザルトランク境界定数
	/// </summary>
	public sealed class MasterResultRankBorderConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// The borders run S, A, B, C at columns 1 to 4.
			/// </summary>
			ID,				// リザルトランク境界ID
			S_RankBorder,	// S評価境界値
			A_RankBorder,	// A評価境界値
			B_RankBorder,	// B評価境界値
			C_RankBorder,	// C評価境界値
		}
	}
}
