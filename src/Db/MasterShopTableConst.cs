namespace Project.Db
{
	/// <summary>
	/// コマンド:GetShopTableData ショップテーブル定数
	/// </summary>
	public sealed class MasterShopTableConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// Columns run from 0 to 12.
			/// </summary>
			ID,					// ショップテーブルID
			CardNum,			// 商品数
			/// <summary>
			/// Reload, upgrade and delete each take a base price then an added price, at 2 to 7.
			/// </summary>
			ReloadBasePrice,	// 再抽選基礎価格
			ReloadAddPrice,		// 再抽選加算価格
			UpgradeBasePrice,	// 強化基礎価格
			UpgradeAddPrice,	// 強化加算価格
			DeleteBasePrice,	// 削除基礎価格
			DeleteAddPrice,		// 削除加算価格
			/// <summary>
			/// RarityLotID is column 8.
			/// </summary>
			RarityLotID,		// 商品稀少度抽選テーブルID
			/// <summary>
			/// The four unit table IDs at 9 to 12 follow the same rarity order as the rarity lot
			/// rates.
			/// </summary>
			CommonUnitTableID,	// 第1ユニット抽選テーブルID
			RareUnitTableID,	// 第2ユニット抽選テーブルID
			MysticUnitTableID,	// 第3ユニット抽選テーブルID
			LegendUnitTableID,	// 第4ユニット抽選テーブルID
		}
	}
}
