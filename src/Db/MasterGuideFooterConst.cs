namespace Project.Db
{
	/// <summary>
	/// コマンド:GetGuideFooterData フッターガイド情報定数
	/// </summary>
	public sealed class MasterGuideFooterConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// The guide text and icon columns alternate, text then icon, for three slots, from 0
			/// to 5.
			/// </summary>
			Guide1TextID,	// ガイドテキスト
			Guide1IconID,	// ガイドアイコンID
			Guide2TextID,	// ガイドテキスト2
			Guide2IconID,	// ガイドアイコンID2
			/// <summary>
			/// The third slot, at columns 4 and 5, is for operation instructions.
			/// </summary>
			Guide3TextID,	// 操作説明テキスト
			Guide3IconID,	// 操作説明アイコンID
		}

		// 行名
		public enum ROW
		{
			/// <summary>
			/// Rows 0 to 13 are footer combinations; each row fills up to three slots.
			/// </summary>
			Decision = 0,					// 決定
			Cancel = 1,						// キャンセル
			Select = 2,						// 選択
			/// <summary>
			/// The combined rows from 3 on pair a select or move guide with decision or cancel.
			/// </summary>
			SelectAndDecision = 3,			// 選択決定
			SelectAndCancel = 4,			// 選択キャンセル
			SelectUpDownAndDecision = 5,	// 上下選択決定
			SelectLeftRightAndDecision = 6, // 左右選択決定
			SelectUpDownAndCancel = 7,		// 上下選択キャンセル
			SelectLeftRightAndCancel = 8,	// 左右選択キャンセル
			CancelAndDecision = 9,			// キャンセル決定
			/// <summary>
			/// The move rows are 10 to 12.
			/// </summary>
			MoveAndDecision = 10,			// 移動決定
			MoveUpDownAndDecision = 11,		// 移動上下決定
			MoveAndTouchAndCancel = 12,		// 移動タッチキャンセル
			/// <summary>
			/// SelectLeftRight, row 13, is the last.
			/// </summary>
			SelectLeftRight = 13,			// 左右選択
		}
	}
}
