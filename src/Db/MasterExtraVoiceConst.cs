namespace Project.Db
{
	/// <summary>
	/// コマンド:GetExtraVoiceData 拡張ボイス定数
	/// </summary>
	public sealed class MasterExtraVoiceConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// VoiceID is column 2 and TextID is column 3.
			/// </summary>
			ID,			// 拡張ボイスID
			CharacterID,// キャラクターID
			VoiceID,	// ボイスID
			TextID,		// テキストテーブルID
		}
	}
}
