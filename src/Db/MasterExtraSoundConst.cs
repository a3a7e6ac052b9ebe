namespace Project.Db
{
	/// <summary>
	/// コマンド:GetExtraSoundData 拡張サウンド定数
	/// </summary>
	public sealed class MasterExtraSoundConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// TextID at 1 is the song name, and BGMID at 2 is the sound ID.
			/// </summary>
			ID,		// 拡張サウンドID
			TextID,	// 曲名
			BGMID,	// 音声ID
		}
	}
}
