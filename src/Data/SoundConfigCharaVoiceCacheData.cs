/*
 * Per-character mute settings for three voice categories, keyed by the character ID given at
 * construction. All flags are false until ApplySaveData copies them from save data. Each setter
 * then changes a single flag, and the character ID itself never changes.
 */
namespace Project.Data
{
    public sealed class SoundConfigCharaVoiceCacheData
    {
        public int CharacterID
        {
            get;
            private set;
        }

        public bool IsMuteAdventureVoice
        {
            get;
            private set;
        }

        public bool IsMuteActionVoice
        {
            get;
            private set;
        }

        public bool IsMuteSystemVoice
        {
            get;
            private set;
        }

        public SoundConfigCharaVoiceCacheData(int characterId)
        {
            CharacterID = characterId;
        }

        /// <summary>
        /// Copies only the three flags, not the character ID, so the caller must pass the save data
        /// that belongs to this character.
        /// </summary>
        public void ApplySaveData(SoundConfigCharaVoiceSaveData saveData)
        {
            IsMuteAdventureVoice = saveData.isMuteAdventureVoice;
            IsMuteActionVoice = saveData.isMuteActionVoice;
            IsMuteSystemVoice = saveData.isMuteSystemVoice;
        }

        public void SetMuteAdventureVoice(bool isMute)
        {
            IsMuteAdventureVoice = isMute;
        }

        public void SetMuteActionVoice(bool isMute)
        {
            IsMuteActionVoice = isMute;
        }

        public void SetMuteSystemVoice(bool isMute)
        {
            IsMuteSystemVoice = isMute;
        }
    }
}
