namespace Project.Db
{
	/// <summary>
	/// コマンド:GetDeckData デッキ情報定数
	/// </summary>
	public sealed class MasterDeckConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// This table has no ID column; CharacterID is column 0.
			/// </summary>
			CharacterID,// キャラクターID
			UnitID,		// ユニットID
			Level,		// 初期レベル
			/// <summary>
			/// IsTutorial at column 3 marks rows used only for the tutorial deck.
			/// </summary>
			IsTutorial,	// チュートリアル時専用デッキ
		}
	}
}
