namespace Project.Db
{
	/// <summary>
	/// コマンド:GetChapterTableData チャプタテーブル定数
	/// </summary>
	public sealed class MasterChapterTableConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// Columns run from ID at 0 to ActionSelectMapRID at 13.
			/// </summary>
			ID,						// チャプターテーブルID
			CharacterID,			// キャラクターID
			Chapter,				// 章
			PhaseNum,				// チャプター内の進行数
			OpponentCharacterID,	// 対戦キャラクターID
			/// <summary>
			/// The four ADV IDs at 5 to 8 are listed prologue, chapter opening, chapter ending,
			/// epilogue.
			/// </summary>
			PrologueAdvID,			// プロローグADVID
			ChapterOpeningAdvID,	// 章OPADVID
			ChapterEndingAdvID,		// 章EDADVID
			EpilogueAdvID,			// エピローグADVID
			PunishmentID,			// 罰ゲームテーブルID
			/// <summary>
			/// DeckID, ShopID and CampID are columns 10 to 12 and each points into its own table.
			/// </summary>
			DeckID,					// デッキテーブルID
			ShopID,					// ショップテーブルID
			CampID,					// 休憩地点テーブルID
			ActionSelectMapRID,		// 行動選択マップ表示リソースID
		}
	}
}
