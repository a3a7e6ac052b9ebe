namespace Project.Db
{
	/// <summary>
	/// コマンド:GetTextData リザルト文章テキスト定数
	/// </summary>
	public sealed class MasterResultTextConst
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
			/// Rows 0 to 10 must match the result text data order.
			/// </summary>
			BasePoint = 0,		// クリア時基本加算ポイント
			ClearPoint = 1,		// クリア加算ポイント
			PhaseProgress = 2,	// chapter進行加算値
			Punishment = 3,		// 罰ゲーム
			Battle = 4,			// バトル
			Money = 5,			// 所持金
			Card = 6,			// 特典カード(カードリストの全体数)
			/// <summary>
			/// The member is spelled NoCotinue; callers use that name.
			/// </summary>
			NoCotinue = 7,		// コンテニュー無し
			/// <summary>
			/// Rows 8 to 10 are the release headings.
			/// </summary>
			CardRelease = 8,	// 所持カード
			ContentRelease = 9,	// プレイ特典
			PrincessRelease = 10,	// 各キャラスコア
		}
	}
}
