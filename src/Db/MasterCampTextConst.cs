namespace Project.Db
{
	/// <summary>
	/// コマンド:GetTextData 休憩メッセージテキストの取得
	/// </summary>
	public sealed class MasterCampTextConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// This is the only column, at position 0; the rows below select which text entry it
			/// holds.
			/// </summary>
			TextID,				// テキストテーブルID
		}

		// 行名
		public enum ROW
		{
			/// <summary>
			/// Row numbers run 0 to 6 without gaps and must match the row order of the camp text
			/// data.
			/// </summary>
			Searching = 0,		// 探索中メッセージ
			Searched = 1,		// 探索完了メッセージ
			Title = 2,			// 画面タイトル
			/// <summary>
			/// CantbeUpgrade and UnDeleteable, rows 3 and 4, are the messages for refused camp
			/// actions.
			/// </summary>
			CantbeUpgrade = 3,	// アップグレードできない
			UnDeleteable = 4,	// 削除できない
			UpgradeTitle = 5,	// アップグレード画面タイトル
			DeleteTitle = 6,	// 削除画面タイトル
		}
	}
}
