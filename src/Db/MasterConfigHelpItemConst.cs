namespace Project.Db
{
	/// <summary>
	/// コマンド:GetConfigHelpItemData コンフィグヘルプアイテム定数
	/// </summary>
	public sealed class MasterConfigHelpItemConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// TextID at column 1 holds the question text.
			/// </summary>
			ID,		// コンフィグヘルプアイテムテーブルID
			TextID,	// 質問テキストID
		}
	}
}
