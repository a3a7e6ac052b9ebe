namespace Project.Db
{
	/// <summary>
	/// コマンド:GetShopUnitTableData ショップユニットテーブル定数
	/// </summary>
	public sealed class MasterShopUnitTableConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// ID at 0 is shared by every unit row of one shop table.
			/// </summary>
			ID,			// ショップテーブルID
			UnitID,		// ユニットID
		}
	}
}
