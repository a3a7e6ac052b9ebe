/*
 * Persistent player-wide state: rank, experience, the battle speed option, per-character clear
 * status and extra data. ApplySaveData copies the scalar values, builds the character status list
 * once from the character master, and then applies saved statuses by position. The unlock checks
 * read that list together with the character, unit and unlock-condition masters.
 */
using System.Collections.Generic;

namespace Project.Data
{
    public class SystemCacheData
    {
        public int PlayerRank
        {
            get;
            private set;
        }

        public int TotalExp
        {
            get;
            private set;
        }

        public bool IsSpeedUpBattle
        {
            get;
            private set;
        }

        public bool IsReadPrologue
        {
            get
            {
                // Derived from Extra rather than stored, so it follows whether the prologue
                // adventure is marked read there.
                return Extra.IsReadAdv(Define.GameConfig.PrologueAdvID);
            }
        }

        public List<CharacterStatusCacheData> CharacterStatusList
        {
            get;
            private set;
        }

        public int ClearCharacterNum
        {
            get
            {
                // Before ApplySaveData has built the list there are no statuses to count, so the
                // result is 0.
                if (CharacterStatusList == null)
                {
                    return 0;
                }

                var count = 0;

                foreach (var info in CharacterStatusList)
                {
                    if (info.IsGameClear)
                    {
                        ++count;
                    }
                }

                return count;
            }
        }

        public bool IsClearAllCharacter
        {
            get
            {
                // Uses <=, so any count at or above the configured maximum counts as all cleared.
                return (Define.GameConfig.CharacterNumMax <= ClearCharacterNum);
            }
        }

        public ExtraCacheData Extra
        {
            get;
            private set;
        } = new ExtraCacheData();

        public void ApplySaveData(SystemSaveData saveData)
        {
            PlayerRank = saveData.playerRank;
            TotalExp = saveData.totalExp;
            IsSpeedUpBattle = saveData.isSpeedUpBattle;

            // Must run before the loop, which indexes into the list; on later calls the existing
            // list is kept and its entries are overwritten.
            InitCharacterStatusList();

            for (var i = 0; i < saveData.characterStatus.Length; ++i)
            {
                // Saved statuses are matched by index, not by character ID. The save array must
                // therefore follow the character master's order and be no longer than it.
                CharacterStatusList[i].ApplySaveData(saveData.characterStatus[i]);
            }

            Extra.ApplySaveData(saveData.extra);
        }

        public CharacterStatusCacheData GetCharacterStatusCacheData(int id)
        {
            // Returns null when no status exists for the ID.
            return CharacterStatusList.Find(x => x.CharacterID == id);
        }

        public void SetPlayerRank(int rank)
        {
            PlayerRank = rank;
        }

        public void SetTotalExp(int exp)
        {
            TotalExp = exp;
        }

        public void SetSpeedUpBattle(bool isSpeedUp)
        {
            IsSpeedUpBattle = isSpeedUp;
        }

        private void InitCharacterStatusList()
        {
            // Building the list only once keeps the existing status objects, so repeated
            // ApplySaveData calls update them in place.
            if (CharacterStatusList != null)
            {
                return;
            }

            CharacterStatusList = new List<CharacterStatusCacheData>();

            var characters = Common.DataManager.I.MasterCharacter.GetAll();

            foreach (var character in characters)
            {
                CharacterStatusList.Add(new CharacterStatusCacheData(character.ID));
            }
        }

        /// <summary>
        /// キャラクターのアンロックに必要なクリア済みのキャラクター数が条件を満たしているかを取得する.
        /// </summary>
        public bool IsUnlockCharacter(int charaId)
        {
            var master = Common.DataManager.I.MasterCharacter.Get(charaId);
            // Compares the master's required clear count with ClearCharacterNum; a character
            // requiring 0 clears is always unlocked.
            return (master.UnlockClearCharacterNum <= ClearCharacterNum);
        }

        /// <summary>
        /// ユニットのアンロック条件を満たしているかを取得する.
        /// 操作キャラの上昇ユニットは操作キャラのクリアをしていなくても可能.
        /// </summary>
        /// <param name="unitId">使用するユニットのID</param>
        /// <param name="playerCharacterId">操作しているキャラクターのID</param>
        /// <returns>アンロック条件を満たしている場合 true.</returns>
        public bool IsUnlockUnit(int unitId, int playerCharacterId)
        {
            var unitData = Common.DataManager.I.MasterUnit.Get(unitId);
            var unlockData = Common.DataManager.I.MasterUnitUnlockCondition.Get(unitData.UnlockConditionID);

            // The checks run in order and the first decisive one returns, so an unusable unit is
            // refused even if it is flagged as unlocked.
            if (!unlockData.IsUsableUnit)
            {
                return false;
            }

            // 最初からアンロック済み.
            if (unlockData.IsUnlocked)
            {
                return true;
            }

            // 操作キャラをプレイ中の場合、プレイ中のキャラの専用上昇ユニットは無条件で使用可能.
            if (playerCharacterId > 0 && playerCharacterId == unlockData.CharacterID)
            {
                return true;
            }

            // アンロック条件が、「キャラをクリア」なので、キャラをクリアしているかを判定する.
            if (GetCharacterStatusCacheData(unlockData.CharacterID).IsGameClear)
            {
                return true;
            }

            return false;
        }
    }
}
