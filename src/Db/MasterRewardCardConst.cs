namespace Project.Db
{
	/// <summary>
	/// コマンド:GetRewardCardData 報酬カード定数
	/// </summary>
	public sealed class MasterRewardCardConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// Columns 0 to 5; CardNum is at column 4.
			/// </summary>
			ID,					// 報酬カードID
			RID,				// 表示リソースID
			/// <summary>
			/// EffectType at 2 and Flag at 3 describe what the card does.
			/// </summary>
			EffectType,			// エフェクトタイプ
			Flag,				// フラグ
			CardNum,			// 報酬カード枚数
			MessageTextID,		// エフェクト発動時メッセージテキスト
		}
	}
}
