namespace Project.Db
{
	/// <summary>
	/// コマンド:GetChapterStrategyCardDeckData チャプター戦略カードデッキ定数
	/// </summary>
	public sealed class MasterChapterStrategyCardDeckConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// Number, column 1, holds the order of a card within one deck ID.
			/// </summary>
			ID,		// チャプター戦略カードデッキID
			Number,	// 並び順/番号
			CardID,	// チャプター戦略カードID
			/// <summary>
			/// IsFixed is column 3.
			/// </summary>
			IsFixed,// 戦略選択スキップ判別フラグ
		}
	}
}
