namespace Project.Db
{
	/// <summary>
	/// コマンド:GetShopRarityLotTableData ショップ商品稀少度抽選テーブル定数
	/// </summary>
	public sealed class MasterShopRarityLotTableConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// The rate columns 1 to 4 go from common to legend.
			/// </summary>
			ID,				// ショップ商品稀少度抽選テーブルID
			CommonRate,		//コモン
			RareRate,		//レア
			MysticRate,		//ミスティック
			LegendRate,		//レジェンド
		}
	}
}
