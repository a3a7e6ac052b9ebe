namespace Project.Db
{
	/// <summary>
	/// コマンド:GetResultPunishmentScoreData リザルト罰ゲーム進捗加点定数
	/// </summary>
	public sealed class MasterResultPunishmentScoreConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// Chapter and Step, columns 1 and 2, pick the BasePoint at column 3.
			/// </summary>
			ID,			// リザルト罰ゲーム進捗加点ID
			Chapter,	// チャプター
			Step,		// 進捗回数
			BasePoint,	// 加算ポイント
		}
	}
}
