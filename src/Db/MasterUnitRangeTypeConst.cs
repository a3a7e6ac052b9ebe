/*
 * Names the two columns of the unit range type table: ID and TextID.
 */
namespace Project.Db
{
	/// <summary>MasterUnitRangeTypeTable(ID)名定数</summary>
	public sealed class MasterUnitRangeTypeConst
	{
		/// <summary>MasterUnitRangeTypeTable(ID)変数名</summary>
		public enum COLUMN
		{
			ID,
			TextID
		}
	}
}
