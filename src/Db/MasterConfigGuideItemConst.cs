namespace Project.Db
{
	/// <summary>
	/// コマンド:GetConfigGuideItemData コンフィグガイドアイテム定数
	/// </summary>
	public sealed class MasterConfigGuideItemConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// Platform is column 1 and picks which items a platform shows.
			/// </summary>
			ID,			// コンフィグガイドアイテムテーブルID
			Platform,	// プラットフォーム
			TitleTextID,// 項目タイトルテキストID
			/// <summary>
			/// PrefabRID is column 3.
			/// </summary>
			PrefabRID,	// 画像リソースID
		}
	}
}
