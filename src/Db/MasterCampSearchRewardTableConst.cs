namespace Project.Db
{
	/// <summary>
	/// コマンド:GetCampSearchRewardTableData 休憩地点遺跡報酬テーブル定数
	/// </summary>
	public sealed class MasterCampSearchRewardTableConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// LotRate is column 2 and is read beside RewardID in the same row.
			/// </summary>
			ID,			// 休憩地点遺跡報酬テーブルID
			RewardID,	// 遺跡報酬ID
			LotRate,	// 抽選率
		}
	}
}
