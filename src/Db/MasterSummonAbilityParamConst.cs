/*
 * Names the two columns of the summon ability parameter table: ID and Val1.
 */
namespace Project.Db
{
	/// <summary>MasterSummonAbilityParamTable(ID)名定数</summary>
	public sealed class MasterSummonAbilityParamConst
	{
		/// <summary>MasterSummonAbilityParamTable(ID)変数名</summary>
		public enum COLUMN
		{
			ID,
			Val1
		}
	}
}
