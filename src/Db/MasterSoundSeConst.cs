/*
 * Names the sound effect master table as enums: COLUMN has the single member RID, and ROW lists
 * the effect entries. ROW values are implicit and start at 0 in declaration order, so
 * CommonDecide1 is 0.
 */
namespace Project.Db
{
	/// <summary>MasterSoundSeTable(ID)名定数</summary>
	public sealed class MasterSoundSeConst
	{
		/// <summary>MasterSoundSeTable(ID)変数名</summary>
		public enum COLUMN
		{
			RID
		}

		/// <summary>ID</summary>
		public enum ROW
		{
			/// <summary>
			/// Because the values are implicit, inserting or reordering members shifts every later
			/// value, and data keyed by these integers would then point at a different entry.
			/// </summary>
			CommonDecide1,
			CommonDecide2,
			CommonDecide3,
			CursorMove1,
			CursorMove2,
			CursorMoveOnCard1,
			CursorMoveOnCard2,
			CardDraw,
			CardDrawStrong,
			ButtonHold,
			Cancel,
			MoveForwardSpace,
			BuyACard,
			StrengthenCard,
			DeleteCard,
			BonFire,
			CampMenuDecide,
			CampSearch,
			CampSearchFinish,
			GetMoney,
			PrincessLevelUp,
			GetCard,
			ResultSetMenu,
			GameScoreUp,
			RankDetermination,
			ExpUp,
			PlayerLevelUp,
			ChapterAppearChara,
			ChapterVS,
			ChapterFlag,
			ExtraChangePrincess,
			ConfigChangeItem,
			PunishmentStart,
			PunishmentFreeTouch,
			PunishmentUseIce,
			PunishmentUseFeather,
			PunishmentUseRoller,
			PunishmentUseChemical,
			PunishmentUseHand,
			PunishmentUseBall,
			PunishmentUseSlime,
			PunishmentAddGauge,
			PunishmentAddHeart,
			ChapterWinJingle,
			ChapterAllClearJingle,
			ResultOpenContentJingle,
			ResultOpenCardJingle,
			ResultLineIn,
			ResultCharacterIn,
			PunishmentFinishJIngle,
			BattleStart,
			BattleLose,
			BattleWinJingle,
			BattleAllUnitKnockBack,
			BattleSkillGaugeMax,
			BattleUseSkill,
			BattleSkillCutIn,
			BattleOverrideStart,
			BattleOverrideCombine,
			BattleOverrideAfter,
			BattleAddMana,
			BattleMiddleBreak,
			BattleLargeCutIn,
			BattleLargeBreak,
			BattleHitMagic,
			BattleGeneralBuff,
			BattleGeneralDeBuff,
			BattleGeneralRecovery,
			BattleBaseExplosion,
			/// <summary>
			/// This is the last of 70 members, so its value is 69.
			/// </summary>
			SlideInTransition
		}
	}
}
