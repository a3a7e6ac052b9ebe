/*
 * Names the unit ability table's columns: ID, then six ability slots, where each ability column is
 * directly followed by its Param column.
 */
namespace Project.Db
{
	/// <summary>MasterUnitAbilityTable(ID)名定数</summary>
	public sealed class MasterUnitAbilityConst
	{
		/// <summary>MasterUnitAbilityTable(ID)変数名</summary>
		public enum COLUMN
		{
			ID,
			SummonAbility,
			SummonAbilityParam,
			MoveAbility,
			MoveAbilityParam,
			AttackAbility,
			AttackAbilityParam,
			DefenseAbility,
			DefenseAbilityParam,
			DisappearAbility,
			DisappearAbilityParam,
			OtherAbility,
			OtherAbilityParam
		}
	}
}
