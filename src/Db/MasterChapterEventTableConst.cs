namespace Project.Db
{
	/// <summary>
	/// コマンド:GetChapterEventTableData チャプターイベントテーブル定数
	/// </summary>
	public sealed class MasterChapterEventTableConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// Count is column 2; EventAdvID and RewardID follow at 3 and 4.
			/// </summary>
			ID,				// チャプターイベントテーブルID
			CharacterID,	// キャラクターID
			Count,			// 進行ごとに更新される回数
			EventAdvID,		// イベントADVID
			RewardID,		// 報酬ID
		}
	}
}
