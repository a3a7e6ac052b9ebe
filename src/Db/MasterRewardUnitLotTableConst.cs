namespace Project.Db
{
	/// <summary>
	/// コマンド:GetRewardUnitLotTableData 報酬ユニット抽選テーブル定数
	/// </summary>
	public sealed class MasterRewardUnitLotTableConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// UnitID at 1 and LotRate at 2.
			/// </summary>
			ID,		// 報酬ユニット抽選テーブルID
			UnitID,	// ユニットID
			LotRate,// 抽選率
		}
	}
}
