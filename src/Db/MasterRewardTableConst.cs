namespace Project.Db
{
	/// <summary>
	/// コマンド:GetRewardTableData 報酬テーブル定数
	/// </summary>
	public sealed class MasterRewardTableConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// Val at 2 and RewardUnitLotID at 3 sit alongside RewardCardID at 1.
			/// </summary>
			ID,					// 報酬テーブルID
			RewardCardID,		// 報酬カードID
			Val,				// 値
			RewardUnitLotID,	// 報酬ユニット抽選テーブルID
		}
	}
}
