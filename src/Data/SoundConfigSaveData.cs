/*
 * Serializable sound settings: four volume levels with defaults and one mute set per character,
 * filled from a cache by ApplyCacheData.
 */
using Project.Define;

namespace Project.Data
{
	[System.Serializable]
	public sealed class SoundConfigSaveData
	{
		public int masterVolume			= 50;
		public int bgmVolume			= 20;
		public int seVolume				= 50;
		public int voiceVolume			= 80;

		public SoundConfigCharaVoiceSaveData[] charaVoice;

		public SoundConfigSaveData()
		{
			charaVoice = new SoundConfigCharaVoiceSaveData[GameConfig.CharacterNumMax];
			for (int i = 0; i < charaVoice.Length; i++)
			{
				charaVoice[i] = new SoundConfigCharaVoiceSaveData();
			}
		}

		public void ApplyCacheData(SoundConfigCacheData cache)
		{
			masterVolume = cache.MasterVolume;
			bgmVolume = cache.BgmVolume;
			seVolume = cache.SeVolume;
			voiceVolume = cache.VoiceVolume;

			// The loop runs over the save array's length, so the cache's CharaVoiceList needs at
			// least CharacterNumMax entries; any extra cache entries are ignored.
			for (int i = 0; i < charaVoice.Length; i++)
			{
				charaVoice[i].ApplyCacheData(cache.CharaVoiceList[i]);
			}
		}
	}
}
