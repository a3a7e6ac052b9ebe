/*
 * Enum indexes for the per-scene BGM master table: COLUMN selects the resource ID column, ROW
 * selects the scene's row.
 */
namespace Project.Db
{
	/// <summary>
	/// コマンド：マスターデータ取得/サウンド/シーンBGM
	/// </summary>
	public sealed class MasterSoundSceneBgmConst
	{
		// カラム名
		public enum COLUMN
		{
			RID,
		}

		// 行名
		public enum ROW
		{
			/// <summary>
			/// Row values are explicit and run from 0 to 10 without gaps.
			/// </summary>
			TitleBgmRID = 0,
			ChapterProgressBgmRID = 1,
			ActionSelectBgmRID = 2,
			ShopBgmRID = 3,
			NormalBattleBgmRID = 4,
			BossBattleHeatUpBgmRID = 5,
			PunishmentBgmRID = 6,
			RewardBgmRID = 7,
			ResultBgmRID = 8,
			CreditBgmRID = 9,
			ExtraBgmRID = 10,
		}
	}
}
