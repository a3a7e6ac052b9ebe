namespace Project.Db
{
	/// <summary>
	/// コマンド:GetTextData ショップ画面テキスト定数
	/// </summary>
	public sealed class MasterShopTextConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// One column, at 0.
			/// </summary>
			TextID,				// テキストテーブルID
		}

		// 行名
		public enum ROW
		{
			/// <summary>
			/// Rows 0 to 4 must match the shop text data order.
			/// </summary>
			Buy = 0,			// 購入確認ダイアログ
			NotEnoughMoney = 1,	// 所持金不足で押下時
			DeckMax = 2,		// デッキ枚数最大時
			LevelMax = 3,		// ユニット強化上限時
			UnDeleteable = 4,	// 削除枚数不足
		}
	}
}
