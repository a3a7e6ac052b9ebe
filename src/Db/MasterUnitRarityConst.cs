/*
 * Names the rarity table's columns and its four row IDs, C, R, M and L, which take the values 0 to
 * 3.
 */
namespace Project.Db
{
	/// <summary>MasterUnitRarityTable(ID)名定数</summary>
	public sealed class MasterUnitRarityConst
	{
		/// <summary>MasterUnitRarityTable(ID)変数名</summary>
		public enum COLUMN
		{
			ID,
			TextID
		}

		/// <summary>ID</summary>
		public enum ROW
		{
			C,
			R,
			M,
			L
		}
	}
}
