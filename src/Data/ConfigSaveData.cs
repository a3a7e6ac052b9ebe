/*
 * Serializable settings root that owns one system and one sound section and forwards
 * ApplyCacheData to each, system first and then sound.
 */
using Project.Define;

namespace Project.Data
{
	[System.Serializable]
	public sealed class ConfigSaveData
	{
		public SystemConfigSaveData system;
		public SoundConfigSaveData sound;

		public ConfigSaveData()
		{
			system = new SystemConfigSaveData();
			sound = new SoundConfigSaveData();
		}

		public void ApplyCacheData(ConfigCacheData cache)
		{
			system.ApplyCacheData(cache.System);
			sound.ApplyCacheData(cache.Sound);
		}
	}
}
