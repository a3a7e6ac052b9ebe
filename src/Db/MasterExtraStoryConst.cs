namespace Project.Db
{
	/// <summary>
	/// コマンド:GetExtraStoryData 拡張ストーリー定数
	/// </summary>
	public sealed class MasterExtraStoryConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// Columns 0 to 5; IsStaffRoll is at 4 and TextID at 5.
			/// </summary>
			ID,					// 拡張ストーリーID
			CharacterID,		// キャラクターID
			ADVID, 				// ADVID
			PunishmentID,		// 罰ゲーム再生ID
			IsStaffRoll,		// スタッフロールフラグ
			TextID,				// テキストID
		}
	}
}
