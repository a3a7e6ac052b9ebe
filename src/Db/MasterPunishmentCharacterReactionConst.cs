namespace Project.Db
{
	/// <summary>
	/// コマンド:GetPunishmentCharacterReactionData 罰ゲームキャラ反応定数
	/// </summary>
	public sealed class MasterPunishmentCharacterReactionConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// PunishmentItemID and PartsID, columns 0 and 1, together pick a reaction row.
			/// </summary>
			PunishmentItemID,			// 罰ゲームアイテムテーブルID
			PartsID,					// おさわりパーツID
			/// <summary>
			/// Each gauge stage takes a value column then a reaction column: stage 1 at 2 and 3,
			/// stage 2 at 4 and 5, stage 3 at 6 and 7.
			/// </summary>
			Gauge1stCorrectVal,			// 第1ゲージ基準値
			Gauge1stReactionType,		// 第1キャラ反応
			Gauge2ndCorrectVal,			// 第2ゲージ基準値
			Gauge2ndReactionType,		// 第2キャラ反応
			Gauge3rdCorrectVal,			// 第3ゲージ基準値
			Gauge3rdReactionType,		// 第3キャラ反応
		}
	}
}
