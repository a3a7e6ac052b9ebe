namespace Project.Db
{
	/// <summary>
	/// コマンド:GetPunishmentStepVoiceData 罰ゲーム進捗ボイス確率定数
	/// </summary>
	public sealed class MasterPunishmentStepVoiceConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// PunishmentVoiceID and StepType, columns 0 and 1, pick a row.
			/// </summary>
			PunishmentVoiceID,	// 罰ゲーム進撃ボイスID
			StepType,			// 進捗データ判別
			/// <summary>
			/// The three step voices are columns 2 to 4, in step order.
			/// </summary>
			Step1VoiceID,		// 罰ゲーム進撃ボイス第1進捗
			Step2VoiceID,		// 罰ゲーム進撃ボイス第2進捗
			Step3VoiceID,		// 罰ゲーム進撃ボイス第3進捗
		}
	}
}
