/*
 * Names the two columns of the unit attack type table: ID and TextID.
 */
namespace Project.Db
{
	/// <summary>MasterUnitAttackTypeTable(ID)名定数</summary>
	public sealed class MasterUnitAttackTypeConst
	{
		/// <summary>MasterUnitAttackTypeTable(ID)変数名</summary>
		public enum COLUMN
		{
			ID,
			TextID
		}
	}
}
