namespace Project.Db
{
	/// <summary>
	/// コマンド:GetCampTableData 休憩地点テーブル定数
	/// </summary>
	public sealed class MasterCampTableConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// SearchRewardID is column 1 and points into the camp search reward table by its ID.
			/// </summary>
			ID,				// 休憩地点テーブルID
			SearchRewardID,	// 遺跡モード時報酬テーブルID
		}
	}
}
