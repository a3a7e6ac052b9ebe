/*
 * Serializable text, window and language settings with their defaults; ApplyCacheData overwrites
 * every field from the cache.
 */
using Project.Define;

namespace Project.Data
{
	// SYSTEM CONFIG 用の Save Data.
	[System.Serializable]
	public sealed class SystemConfigSaveData
	{
		public int textSpeed			= 50;
		public int autoMessageSpeed		= 50;

		public int windowOpacity		= 100;

		public bool alreadyReadSkip		= true;
		public bool notChangeReadTextColor = false;

		public int languageType			= 0;
		public bool isWindowMode		= false;

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public SystemConfigSaveData()
		{
			// NOP
		}

		public void ApplyCacheData(SystemConfigCacheData cache)
		{
			textSpeed = cache.TextSpeed;
			autoMessageSpeed = cache.AutoMessageSpeed;
			windowOpacity = cache.WindowOpacity;
			alreadyReadSkip = cache.AlreadyReadSkip;
			notChangeReadTextColor = cache.NotChangeReadTextColor;
			// The cache's language type goes through an int cast so it is stored as a plain
			// number; reading it back needs the reverse cast.
			languageType = (int)cache.LanguageType;
			isWindowMode = cache.IsWindowMode;
		}
	}
}
