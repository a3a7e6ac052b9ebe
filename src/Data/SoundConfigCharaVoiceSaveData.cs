/*
 * Serializable per-character voice mute settings: three flags, all off by default, overwritten
 * together by ApplyCacheData.
 */
using Project.Define;

namespace Project.Data
{
	[System.Serializable]
	public sealed class SoundConfigCharaVoiceSaveData
	{
		public bool isMuteAdventureVoice	= false;
		public bool isMuteActionVoice		= false;
		public bool isMuteSystemVoice		= false;

		public SoundConfigCharaVoiceSaveData()
		{
			// NOP
		}

		/// <summary>
		/// Copies all three flags at once, so none keeps its previous value.
		/// </summary>
		public void ApplyCacheData(SoundConfigCharaVoiceCacheData cache)
		{
			isMuteAdventureVoice	= cache.IsMuteAdventureVoice;
			isMuteActionVoice		= cache.IsMuteActionVoice;
			isMuteSystemVoice		= cache.IsMuteSystemVoice;
		}
	}
}
