namespace Project.Db
{
	/// <summary>
	/// コマンド:GetConfigTextData コンフィグメッセージ定数
	/// </summary>
	public sealed class MasterConfigTextConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// One column, at 0.
			/// </summary>
			TextID,		// テキストID
		}

		// 行名
		public enum ROW
		{
			/// <summary>
			/// Title is the only row, 0.
			/// </summary>
			Title = 0,		// コンフィグ画面タイトル
		}
	}
}
