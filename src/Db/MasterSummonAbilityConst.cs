/*
 * Names the summon ability table's columns and gives the ability IDs fixed values from 1 to 5.
 */
namespace Project.Db
{
	/// <summary>MasterSummonAbilityTable(ID)名定数</summary>
	public sealed class MasterSummonAbilityConst
	{
		/// <summary>MasterSummonAbilityTable(ID)変数名</summary>
		public enum COLUMN
		{
			ID,
			NameTextID,
			DescriptTextID,
			SummonEffectRID,
			AttackEffectRID,
			Se1RID
		}

		/// <summary>ID (0 means none)</summary>
		public enum ABILITY_ID
		{
			/// <summary>
			/// These values are explicit, so reordering members keeps each ID unchanged.
			/// </summary>
			DrawCard = 1,
			TrashCard = 2,
			TrashAllCard = 3,
			SummonToFrontLine = 4,
			AssaultOpponentBase = 5,
		}
	}
}
