/*
 * Serializable battle-deck snapshot: the constructor fills one empty unit slot per DeckNumMax, and
 * ApplyCacheData resets every slot, then copies the cached units and the obtained-card count in.
 */
using Project.Define;

namespace Project.Data
{
	[System.Serializable]
	public sealed class BattleDeckSaveData
	{
		// 現在の戦闘中に取得したカード枚数.
		public int obtainCount			= 0;

		public UnitSaveData[] unit;

		public BattleDeckSaveData()
		{
			unit = new UnitSaveData[GameConfig.DeckNumMax];
			for (int i = 0; i < unit.Length; i++)
			{
				unit[i] = new UnitSaveData();
			}
		}

		public void ApplyCacheData(BattleDeckCacheData cache)
		{
			for (int i = 0; i < unit.Length; i++)
			{
				// Resetting first keeps slots past the cache's unit count from holding units from
				// an earlier apply.
				unit[i].Reset();
			}

			// The slot array grows when the cache unit list is longer than DeckNumMax.
			if (cache.UnitList.Count > unit.Length)
			{
				// E.g. if DeckNumMax were 5 and the cache had 7 units, slots 5 and 6 get new
				// objects; the array never shrinks, so a later, shorter cache leaves reset slots
				// at the end.
				int oldLength = unit.Length;
				System.Array.Resize(ref unit, cache.UnitList.Count);
				for (int i = oldLength; i < unit.Length; i++)
				{
					unit[i] = new UnitSaveData();
				}
			}
			for (int i = 0; i < cache.UnitList.Count; i++)
			{
				unit[i].ApplyData(cache.UnitList[i]);
			}

			obtainCount = cache.ObtainCount;
		}
	}
}
