/*
 * Serializable strategy deck: a card ID array sized by StrategyDeckMaxSize and an eight-slot
 * used-card array, each zeroed and then refilled from the cache's lists.
 */
using Project.Define;

namespace Project.Data
{
	[System.Serializable]
	public sealed class StrategyDeckSaveData
	{
		public int[] cardId;
		public int[] useCardId;

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public StrategyDeckSaveData()
		{
			cardId = new int[GameConfig.StrategyDeckMaxSize];
			useCardId = new int[8];
			ResetCardList();
			ResetUseCardList();
		}

		/// <summary>
		/// Each reset runs before its copy, so a shorter cache list leaves the trailing slots at 0;
		/// a cache list longer than its array makes the indexing throw.
		/// </summary>
		public void ApplyCacheData(StrategyDeckCacheData cache)
		{
			ResetCardList();
			for (int i = 0; i < cache.CardIDList.Count; i++)
			{
				cardId[i] = cache.CardIDList[i];
			}

			ResetUseCardList();
			for (int i = 0; i < cache.UseCardIDList.Count; i++)
			{
				useCardId[i] = cache.UseCardIDList[i];
			}
		}

		private void ResetCardList()
		{
			for (int i = 0; i < cardId.Length; i++)
			{
				cardId[i] = 0;
			}
		}

		private void ResetUseCardList()
		{
			for (int i = 0; i < useCardId.Length; i++)
			{
				useCardId[i] = 0;
			}
		}
	}
}
