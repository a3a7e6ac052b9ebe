/*
 * Serializable system-wide progress: player rank, experience, a battle speed flag, one status per
 * character and the extra-content record, all refreshed from a cache by ApplyCacheData.
 */
using Project.Define;

namespace Project.Data
{
	// SYSTEM 用の Save Data.
	[System.Serializable]
	public sealed class SystemSaveData
	{
		public CharacterStatusSaveData[] characterStatus;
		public ExtraSaveData extra;

		public int playerRank			= 1;
		public int totalExp				= 0;

		public bool isSpeedUpBattle		= false;

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public SystemSaveData()
		{
			characterStatus = new CharacterStatusSaveData[GameConfig.CharacterNumMax];
			for (int i = 0; i < characterStatus.Length; i++)
			{
				characterStatus[i] = new CharacterStatusSaveData();
			}

			extra = new ExtraSaveData();
		}

		public void ApplyCacheData(SystemCacheData cache)
		{
			playerRank		= cache.PlayerRank;
			totalExp		= cache.TotalExp;
			isSpeedUpBattle = cache.IsSpeedUpBattle;

			// Cache entry i must belong to the same character as slot i, and the list needs at
			// least CharacterNumMax entries.
			for (int i = 0; i < characterStatus.Length; i++)
			{
				characterStatus[i].ApplyCacheData(cache.CharacterStatusList[i]);
			}

			extra.ApplyCacheData(cache.Extra);
		}
	}
}
