/*
 * Names the unit type table's columns: ID, a prefab name and three effect RID columns.
 */
namespace Project.Db
{
	/// <summary>MasterUnitTypeTable(ID)名定数</summary>
	public sealed class MasterUnitTypeConst
	{
		/// <summary>MasterUnitTypeTable(ID)変数名</summary>
		public enum COLUMN
		{
			ID,
			PrefabName,
			SummonEffectRID,
			HitEffectRID,
			DeathEffectRID
		}
	}
}
