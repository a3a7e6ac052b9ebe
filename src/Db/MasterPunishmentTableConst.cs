namespace Project.Db
{
	/// <summary>
	/// コマンド:GetPunishmentTableData 罰ゲームテーブル定数
	/// </summary>
	public sealed class MasterPunishmentTableConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// Columns run from 0 to 14.
			/// </summary>
			ID,					// 罰ゲームテーブルID
			PrefabRID,			// 罰ゲームプレファブ
			PlayerCharacterID,	// プレイヤーキャラクターID
			TargetCharacterID,	// 罰ゲーム対象キャラクターID
			ScriptRID,			// 罰ゲームスクリプト
			/// <summary>
			/// BeforeADVID and AfterADVID are columns 5 and 6, around the punishment itself.
			/// </summary>
			BeforeADVID,		// 実行前再生ADVID
			AfterADVID,			// 実行後再生ADVID
			TransitionPatternID,// 画面遷移パターンテーブルID
			/// <summary>
			/// GaugeMax is column 8, and the two borders at 9 and 10 split the gauge into stages.
			/// </summary>
			GaugeMax,			// ゲージ最大値
			Gauge2ndBorder,		// 第2ゲージ境界値
			Gauge3rdBorder,		// 第3ゲージ境界値
			/// <summary>
			/// The four reward IDs at 11 to 14 follow the stage order: first, second, third, then
			/// full gauge.
			/// </summary>
			Gauge1stRewardID,	// 1つ目の進捗報酬ID
			Gauge2ndRewardID,	// 2つ目の進捗報酬ID
			Gauge3rdRewardID,	// 3つ目の進捗報酬ID
			GaugeMaxRewardID,	// 全進捗報酬ID
		}
	}
}
