namespace Project.Db
{
	/// <summary>
	/// コマンド:GetPunishmentVoiceData 罰ゲーム進撃ボイス定数
	/// </summary>
	public sealed class MasterPunishmentVoiceConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// Target comes before player here, at 1 and 2, the reverse of the punishment table.
			/// </summary>
			ID,					// 罰ゲーム進撃ボイスID
			TargetCharacterID,	// 罰ゲーム対象キャラクターID
			PlayerCharacterID,	// 罰ゲームプレイヤーキャラクターID
			/// <summary>
			/// The three voice IDs are columns 3 to 5.
			/// </summary>
			StartVoiceID,		// 罰ゲーム開始時ボイスID
			FinishVoiceID,		// 罰ゲーム終了時ボイスID
			UseSlimeVoiceID,	// スライム使用時ボイスID
		}
	}
}
