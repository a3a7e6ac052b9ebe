namespace Project.Db
{
	/// <summary>
	/// コマンド:GetResultScoreData リザルトスコア定数
	/// </summary>
	public sealed class MasterResultScoreConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// Columns run from 0 to 9; the point kinds follow the order used in the result text
			/// rows.
			/// </summary>
			ID,							// リザルトスコアID
			BasePoint,					// 基準値
			ClearPoint,					// クリア加算値
			PhaseProgressBasePoint,		// フェイズ進行基準加算値
			/// <summary>
			/// The battle base points at 4 to 6 go in the order normal, elite, boss.
			/// </summary>
			NormalBattleBasePoint,		// 通常バトル基準加算値
			EliteBattleBasePoint,		// 精鋭バトル基準加算値
			BossBattleBasePoint,		// ボスバトル基準加算値
			MoneyObtainBasePoint,		// 所持金加算値
			CardObtainBasePoint,		// カード獲得基準加算値
			/// <summary>
			/// NoContinuePoint is last, at column 9.
			/// </summary>
			NoContinuePoint,			// コンテニュー無し加算値
		}
	}
}
