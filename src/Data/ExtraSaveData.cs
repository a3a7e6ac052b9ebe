/*
 * Serializable record of extra-content progress as four fixed-size int arrays of 256, 64, 32 and
 * 64 entries; ApplyCacheData zeroes each array and copies the matching cache list into its front.
 */
using Project.Define;

namespace Project.Data
{
	[System.Serializable]
	public sealed class ExtraSaveData
	{
		public int[] readAdvList;
		public int[] lookedStillList;
		public int[] playedPunishmentVoiceList;
		public int[] playedBgmList;

		public ExtraSaveData()
		{
			// These sizes are set only here and are never grown on apply, so a cache list longer
			// than its array makes the copy loop index past the end and throw.
			readAdvList = new int[256];
			for (int i = 0; i < readAdvList.Length; i++)
			{
				readAdvList[i] = 0;
			}

			lookedStillList = new int[64];
			for (int i = 0; i < lookedStillList.Length; i++)
			{
				lookedStillList[i] = 0;
			}

			playedPunishmentVoiceList = new int[32];
			for (int i = 0; i < playedPunishmentVoiceList.Length; i++)
			{
				playedPunishmentVoiceList[i] = 0;
			}

			playedBgmList = new int[64];
			for (int i = 0; i < playedBgmList.Length; i++)
			{
				playedBgmList[i] = 0;
			}
		}

		public void ApplyCacheData(ExtraCacheData cache)
		{
			// Zeroing before copying stops entries past a shorter cache list from keeping old
			// values; e.g. a 3-entry ReadAdvList fills indexes 0 to 2 and leaves 3 to 255 at 0.
			for (int i = 0; i < readAdvList.Length; i++)
			{
				readAdvList[i] = 0;
			}

			for (int i = 0; i < cache.ReadAdvList.Count; i++)
			{
				readAdvList[i] = cache.ReadAdvList[i];
			}

			for (int i = 0; i < lookedStillList.Length; i++)
			{
				lookedStillList[i] = 0;
			}

			for (int i = 0; i < cache.LookedStillList.Count; i++)
			{
				lookedStillList[i] = cache.LookedStillList[i];
			}

			for (int i = 0; i < playedPunishmentVoiceList.Length; i++)
			{
				playedPunishmentVoiceList[i] = 0;
			}

			for (int i = 0; i < cache.PlayedPunishmentVoiceList.Count; i++)
			{
				playedPunishmentVoiceList[i] = cache.PlayedPunishmentVoiceList[i];
			}

			for (int i = 0; i < playedBgmList.Length; i++)
			{
				playedBgmList[i] = 0;
			}

			for (int i = 0; i < cache.PlayedBgmList.Count; i++)
			{
				playedBgmList[i] = cache.PlayedBgmList[i];
			}
		}
	}
}
