namespace Project.Db
{
	/// <summary>
	/// コマンド:GetTextData キャラクター選択画面テキスト定数
	/// </summary>
	public sealed class MasterCharacterSelectTextConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// The single text column is at 0; the rows pick which text.
			/// </summary>
			TextID,				// テキストテーブルID
		}

		// 行名
		public enum ROW
		{
			/// <summary>
			/// Rows 0 to 7 must match the order of this screen's text data.
			/// </summary>
			Title = 0,				// 画面タイトル
			PlayerRank = 1,			// プレイヤーランク
			RecommendPlayerRank = 2,// 推奨プレイヤーランク
			/// <summary>
			/// HiddenRank and HiddenProfile, rows 3 and 4, are for the hidden princess.
			/// </summary>
			HiddenRank = 3,			// 隠し姫ランク帯
			HiddenProfile = 4,		// 隠し姫プロフィール
			CharacterSelectConfirm = 5,	// 選択確認メッセージ
			/// <summary>
			/// The unlock condition title and message are rows 6 and 7.
			/// </summary>
			UnlockConditionTitle = 6,		// 解禁条件タイトル
			UnlockConditionMessage = 7,		// 解禁条件表示
		}
	}
}
