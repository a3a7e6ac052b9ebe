namespace Project.Db
{
	/// <summary>
	/// コマンド:GetPunishmentTransitionPatternData 罰ゲーム画面遷移パターン定数
	/// </summary>
	public sealed class MasterPunishmentTransitionPatternConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// The before and after TV transition flags are columns 1 and 2.
			/// </summary>
			ID,						// 罰ゲーム画面遷移パターンID
			IsTransitionBefore,		// 罰ゲーム進入前テレビ遷移フラグ
			IsTransitionAfter,		// 罰ゲーム終了後テレビ遷移フラグ
		}
	}
}
