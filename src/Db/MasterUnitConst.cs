/*
 * Names the unit table's twenty-five columns. Their implicit values follow declaration order, from
 * ID at 0 to MoveSpeedType at 24.
 */
namespace Project.Db
{
	/// <summary>MasterUnitTable(ID)名定数</summary>
	public sealed class MasterUnitConst
	{
		/// <summary>MasterUnitTable(ID)変数名</summary>
		public enum COLUMN
		{
			ID,
			NameTextID,
			DescriptTextID,
			UnlockCondition,
			Rarity,
			Cost,
			UnitType,
			SeekRange,
			RangeType,
			AttackType,
			AttackRange,
			AttackBeforeInterval,
			AttackDuration,
			AttackAfterInterval,
			MoveSpeed,
			CriticalRate,
			UnitNum,
			AppearInterval,
			ShootStartHeight,
			ShootHeightMin,
			ShootHeightMax,
			BulletSpeed,
			Price,
			AttackSpeedType,
			MoveSpeedType
		}
	}
}
