/*
 * Names the two columns of the unit speed type table: ID and TextID.
 */
namespace Project.Db
{
	/// <summary>MasterUnitSpeedTypeTable(ID)名定数</summary>
	public sealed class MasterUnitSpeedTypeConst
	{
		/// <summary>MasterUnitSpeedTypeTable(ID)変数名</summary>
		public enum COLUMN
		{
			ID,
			TextID
		}
	}
}
