namespace Project.Db
{
	/// <summary>
	/// コマンド:GetTextData 拡張テキスト定数
	/// </summary>
	public sealed class MasterExtraTextConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// One column, at 0.
			/// </summary>
			TextID,		// テキストテーブルID
		}

		// 行名
		public enum ROW
		{
			/// <summary>
			/// Rows 0 to 2 must match the extra text data order.
			/// </summary>
			Title = 0,					// 拡張アルバム画面のタイトル
			ProfileReleaseCondition = 1,// プロフィール表示解禁条件
			SwitchAnimation = 2,		// 切り替え時アニメ判別テキスト
		}
	}
}
