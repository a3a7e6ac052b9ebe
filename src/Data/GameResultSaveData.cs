/*
 * Serializable end-of-run tallies: per-chapter progress steps plus battle win, money, card-chance
 * and continue counters, all replaced from a cache by ApplyCacheData.
 */
using Project.Define;

namespace Project.Data
{
	[System.Serializable]
	public sealed class GameResultSaveData
	{
		public int[] punishmentProgressStep;

		public int normalBattleWinCount	= 0;
		public int eliteBattleWinCount	= 0;
		public int bossBattleWinCount	= 0;
		public int totalObtainMoney		= 0;
		// レアカード取得した戦闘数.
		public int cardObtainChanceCount = 0;
		// コンティニューした回数.
		public int continueCount		= 0;

		public GameResultSaveData()
		{
			// One step entry per chapter, sized by ChapterMax.
			punishmentProgressStep = new int[GameConfig.ChapterMax];
			for (int i = 0; i < punishmentProgressStep.Length; i++)
			{
				punishmentProgressStep[i] = 0;
			}
		}

		public void ApplyCacheData(GameResultCacheData cache)
		{
			for (int i = 0; i < punishmentProgressStep.Length; i++)
			{
				punishmentProgressStep[i] = 0;
			}

			// The loop is bounded by the cache array's Length, which must not exceed ChapterMax;
			// entries past a shorter cache array stay 0 from the reset above.
			for (int i = 0; i < cache.PunishmentProgoressStep.Length; i++)
			{
				punishmentProgressStep[i] = cache.PunishmentProgoressStep[i];
			}

			normalBattleWinCount = cache.NormalBattleWinCount;
			eliteBattleWinCount = cache.EliteBattleWinCount;
			bossBattleWinCount = cache.BossBattleWinCount;
			totalObtainMoney = cache.TotalObtainMoney;
			cardObtainChanceCount = cache.CardObtainChanceCount;
			continueCount = cache.ContinueCount;
		}
	}
}
