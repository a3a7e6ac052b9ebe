/*
 * Names the four columns of the unit unlock condition table, from ID at 0 to CharacterID at 3.
 */
namespace Project.Db
{
	/// <summary>MasterUnitUnlockConditionTable(ID)名定数</summary>
	public sealed class MasterUnitUnlockConditionConst
	{
		/// <summary>MasterUnitUnlockConditionTable(ID)変数名</summary>
		public enum COLUMN
		{
			ID,
			IsUsableUnit,
			IsUnlocked,
			CharacterID
		}
	}
}
