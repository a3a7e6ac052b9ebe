/*
 * Records which tutorials the player has completed, one flag per game screen. All flags are false
 * until ApplySaveData copies them from save data. Each setter then changes exactly one flag, and
 * nothing here sets several at once.
 */
namespace Project.Data
{
    public sealed class TutorialCacheData
    {
        public bool IsFinishedCharacterSelect
        {
            get;
            private set;
        }

        public bool IsFinishedActionSelect
        {
            get;
            private set;
        }

        public bool IsFinishedBattle
        {
            get;
            private set;
        }

        public bool IsFinishedShop
        {
            get;
            private set;
        }

        public bool IsFinishedCamp
        {
            get;
            private set;
        }

        public bool IsFinishedPunishment
        {
            get;
            private set;
        }

        public bool IsFinishedResult
        {
            get;
            private set;
        }

        /// <summary>
        /// Every flag is overwritten from the save data, including any set earlier through the
        /// setters.
        /// </summary>
        public void ApplySaveData(TutorialSaveData saveData)
        {
            IsFinishedCharacterSelect = saveData.isFinishedCharacterSelect;
            IsFinishedActionSelect = saveData.isFinishedActionSelect;
            IsFinishedBattle = saveData.isFinishedBattle;
            IsFinishedShop = saveData.isFinishedShop;
            IsFinishedCamp = saveData.isFinishedCamp;
            IsFinishedPunishment = saveData.isFinishedPunishment;
            IsFinishedResult = saveData.isFinishedResult;
        }

        /// <summary>
        /// The setters take a bool, so passing false clears a finished flag.
        /// </summary>
        public void SetFinishedCharacterSelect(bool isFinished)
        {
            IsFinishedCharacterSelect = isFinished;
        }

        public void SetFinishedActionSelect(bool isFinished)
        {
            IsFinishedActionSelect = isFinished;
        }

        /// <summary>
        /// This is the setter for IsFinishedBattle.
        /// </summary>
        public void SetFinishedBattlet(bool isFinished)
        {
            IsFinishedBattle = isFinished;
        }

        public void SetFinishedShop(bool isFinished)
        {
            IsFinishedShop = isFinished;
        }

        public void SetFinishedCamp(bool isFinished)
        {
            IsFinishedCamp = isFinished;
        }

        public void SetFinishedPunishment(bool isFinished)
        {
            IsFinishedPunishment = isFinished;
        }

        public void SetFinishedResult(bool isFinished)
        {
            IsFinishedResult = isFinished;
        }
    }
}
