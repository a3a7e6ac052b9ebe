namespace Project.Db
{
	/// <summary>
	/// コマンド:GetTextData コンフィグシステムテキスト定数
	/// </summary>
	public sealed class MasterConfigSystemConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// Five text columns: title at 0 and messages 1 to 4 at columns 1 to 4.
			/// </summary>
			TitleTextID,	// タイトルテキストテーブルID
			Message1TextID,	// 表示テキスト1テーブルID
			Message2TextID,	// 表示テキスト2テーブルID
			Message3TextID,	// 表示テキスト3テーブルID
			Message4TextID,	// 表示テキスト4テーブルID
		}

		// 行名
		public enum ROW
		{
			/// <summary>
			/// Rows 0 to 6 are the system settings in screen order.
			/// </summary>
			MessageSpeed = 0,		// メッセージ速度
			AutoMessageSpeed = 1,	// 自動送り速度
			WindowOpacity = 2,		// ウィンドウ透過度
			AlwaysSkip = 3,			// 既読スキップ
			/// <summary>
			/// IsChangeReadTextColor is row 4.
			/// </summary>
			IsChangeReadTextColor = 4,		// 既読テキスト色変更
			LanguageType = 5,		// 言語設定
			/// <summary>
			/// IsWindowMode is the last row, 6.
			/// </summary>
			IsWindowMode = 6,		// ウィンドウモード
		}
	}
}
