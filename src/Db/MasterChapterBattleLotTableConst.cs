namespace Project.Db
{
	/// <summary>
	/// コマンド:GetChapterBattleLotTableData 戦闘抽選テーブル定数
	/// </summary>
	public sealed class MasterChapterBattleLotTableConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// LotRate is column 1 and BattleID is column 2, so the rate comes before the battle it
			/// picks.
			/// </summary>
			ID,			// 戦闘抽選テーブルID
			LotRate,	// 抽選率
			BattleID,	// バトルテーブルID
		}
	}
}
