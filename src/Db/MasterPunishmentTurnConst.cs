namespace Project.Db
{
	/// <summary>
	/// コマンド:GetPunishmentTurnData 罰ゲームターン定数
	/// </summary>
	public sealed class MasterPunishmentTurnConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// PlayerLv at 0 and Turn at 1.
			/// </summary>
			PlayerLv,	// プレイヤーレベル
			Turn,		// ターン数
		}
	}
}
