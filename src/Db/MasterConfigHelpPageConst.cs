namespace Project.Db
{
	/// <summary>
	/// コマンド:GetConfigHelpPageData コンフィグヘルプページ定数
	/// </summary>
	public sealed class MasterConfigHelpPageConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// ItemID at column 0 links a page to its help item.
			/// </summary>
			ItemID,					// ダイアログアイテムID
			/// <summary>
			/// The thumbnails take columns 1 to 4, one per language in the order Ja, En, Zh_TW,
			/// Zh_CN.
			/// </summary>
			ThumbnailJa,			// サムネイル画像リソースID
			ThumbnailEn,
			ThumbnailZh_TW,
			ThumbnailZh_CN,
			/// <summary>
			/// TextID comes after the four thumbnails, at column 5.
			/// </summary>
			TextID,					// テキストテーブルID
		}
	}
}
