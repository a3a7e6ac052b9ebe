namespace Project.Db
{
	/// <summary>
	/// コマンド:GetChapterProgressData チャプタ進行状況定数
	/// </summary>
	public sealed class MasterChapterProgressConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// The country flags take columns 3 through 12, so Country1 is 3 and Country10 is 12.
			/// </summary>
			ID,			// チャプタ進行状況ID
			CharacterID,// キャラクターID
			Chapter,	// 章
			/// <summary>
			/// Each country column is read separately; adding an eleventh must come after
			/// Country10.
			/// </summary>
			Country1,	// 国1(アンロック判別用)
			Country2,	// 国2(アンロック判別用)
			Country3,	// 国3(アンロック判別用)
			Country4,	// 国4(アンロック判別用)
			Country5,	// 国5(アンロック判別用)
			Country6,	// 国6(アンロック判別用)
			Country7,	// 国7(アンロック判別用)
			Country8,	// 国8(アンロック判別用)
			Country9,	// 国9(アンロック判別用)
			Country10,	// 国10(アンロック判別用)
		}
	}
}
