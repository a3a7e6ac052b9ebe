namespace Project.Db
{
	/// <summary>
	/// コマンド:GetTextData コンフィグ拡張音声テキスト定数
	/// </summary>
	public sealed class MasterConfigSoundConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// Three columns: title at 0 and two message texts at 1 and 2.
			/// </summary>
			TitleTextID,	// タイトルテキストテーブルID
			Message1TextID,	// 表示テキスト1テーブルID
			Message2TextID,	// 表示テキスト2テーブルID
		}

		// 行名
		public enum ROW
		{
			/// <summary>
			/// Rows 0 to 5 are the volume settings, one per row.
			/// </summary>
			Master = 0,			// マスター音量
			BGM = 1,			// BGM音量
			SE = 2,				// SE音量
			Voice = 3,			// ボイス音量
			/// <summary>
			/// AdventureVoice and SystemVoice are rows 4 and 5, separate from Voice at 3.
			/// </summary>
			AdventureVoice = 4,	// アドベンチャーボイス音量
			SystemVoice = 5,	// システムボイス音量
		}
	}
}
