/*
 * Serializable per-character status holding a clear flag, a clear rank and one level-up flag per
 * level step, all overwritten from a cache by ApplyCacheData.
 */
using Project.Define;

namespace Project.Data
{
	[System.Serializable]
	public sealed class CharacterStatusSaveData
	{
		public bool isGameClear			= false;

		public int clearRank			= 0;

		public int[] levelUpFlag;

		public CharacterStatusSaveData()
		{
			// One flag per step between levels, so CharacterLevelMax - 1 entries; a maximum of 5
			// would give 4.
			levelUpFlag = new int[GameConfig.CharacterLevelMax - 1];
			for (int i = 0; i < levelUpFlag.Length; i++)
			{
				levelUpFlag[i] = 0;
			}
		}

		public void ApplyCacheData(CharacterStatusCacheData cache)
		{
			isGameClear = cache.IsGameClear;
			clearRank = (int)cache.ClearRank;

			for (int i = 0; i < levelUpFlag.Length; i++)
			{
				levelUpFlag[i] = 0;
			}

			for (int i = 0; i < cache.LevelUpFlagList.Count; i++)
			{
				levelUpFlag[i] = cache.LevelUpFlagList[i];
			}
		}
	}
}
