/*
 * Names the tutorial table's eleven columns, beginning with CharacterID, ChapterID and PhaseID at
 * values 0 to 2.
 */
namespace Project.Db
{
	/// <summary>MasterTutorialTable(ID)名定数</summary>
	public sealed class MasterTutorialConst
	{
		/// <summary>MasterTutorialTable(ID)変数名</summary>
		public enum COLUMN
		{
			CharacterID,
			ChapterID,
			PhaseID,
			StrategyDeckID,
			SelectStrategyCardIdx,
			InitMana,
			EnemyUnitID,
			SummonUnitID,
			OverrideUnitID,
			PunishmentItemID,
			PunishmentParts
		}
	}
}
