namespace Project.Db
{
	/// <summary>
	/// コマンド:GetCharacterBaseLifeData キャラクター基礎体力定数
	/// </summary>
	public sealed class MasterCharacterBaseLifeConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// Lv1 is column 1, so a level's life is read at column equal to the level, for example
			/// Lv3 at 3.
			/// </summary>
			ID,		// キャラクター基礎体力ID
			Lv1,	// レベル1時体力
			Lv2,	// レベル2時体力
			Lv3,	// レベル3時体力
			Lv4,	// レベル4時体力
			Lv5,	// レベル5時体力
		}
	}
}
