namespace Project.Db
{
	/// <summary>
	/// コマンド:GetPlayerRankExpTableData プレイヤーランク経験値テーブル定数
	/// </summary>
	public sealed class MasterPlayerRankExpTableConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// Rank at 0 and the cumulative TotalExp at 1.
			/// </summary>
			Rank,		// ランク
			TotalExp,	// 総獲得経験値
		}
	}
}
