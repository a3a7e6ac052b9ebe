/*
 * Names the five columns of the per-unit sound effect table, with UnitID at 0.
 */
namespace Project.Db
{
	/// <summary>MasterSoundUnitSeTable(ユニットID)名定数</summary>
	public sealed class MasterSoundUnitSeConst
	{
		/// <summary>MasterSoundUnitSeTable(ユニットID)変数名</summary>
		public enum COLUMN
		{
			UnitID,
			SummonRID,
			DisappearRID,
			AttackRID,
			LandingRID
		}
	}
}
