namespace Project.Db
{
	/// <summary>
	/// コマンド:GetChapterPhaseTableData チャプタフェーズテーブル定数
	/// </summary>
	public sealed class MasterChapterPhaseTableConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// Chapter and Phase, columns 2 and 3, together pick a row per character.
			/// </summary>
			ID,							// チャプタフェーズテーブルID
			CharacterID,				// キャラクターID
			Chapter,					// 章
			Phase,						// 節
			DrawCardNum,				// ドローするカード枚数
			/// <summary>
			/// The three lot IDs at columns 5 to 7 and the three reward IDs at 8 to 10 share the
			/// order Normal, Elite, Boss; keep the two groups aligned.
			/// </summary>
			NormalBattleLotID,			// 通常戦闘抽選テーブルID
			EliteBattleLotID,			// 強敵戦闘抽選テーブルID
			BossBattleLotID,			// ボス戦闘抽選テーブルID
			NormalBattleRewardID,		// 通常戦闘報酬ID
			EliteBattleRewardID,		// 強敵戦闘報酬ID
			BossBattleRewardID,			// ボス戦闘報酬ID
			BonusCardLotID,				// ボーナスカード抽選テーブルID
		}
	}
}
