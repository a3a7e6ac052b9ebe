/*
 * Holds every master-data table and the player's save data in one Unity singleton that persists
 * across scenes. The master tables are created with the object and filled by two guarded load
 * passes: one for the three resource tables and one for all the others. Save data is read from a
 * file into a SaveData object and from there into the in-memory CacheData, which the game reads
 * and edits. The Save methods copy cache sections back into SaveData and rewrite the whole file.
 * Init must run before any file access, and either LoadSaveData or LoadDefaultSaveData must set
 * the save data before any Save method or continue check runs.
 */
using UnityEngine;
using Framework;
using Project.Data;
using Project.Scene;

namespace Project.Common
{
    /// <summary>マネージャプレハブの実体クラス</summary>
    public sealed  class DataManager : SingletonMonoBehaviour<DataManager>
    {
        /// <summary>
        /// This file name is shared by Save and LoadSaveData. Both pass an empty string as the
        /// first FileIO argument, so the written and read locations match only while the two calls
        /// keep the same arguments.
        /// </summary>
        private const string SaveDataFileName = "savedata";

        /// <summary>
        /// The three resource tables are filled by LoadResourceMasterData under their own flag,
        /// separately from LoadMasterData, so they can be loaded before the other tables.
        /// </summary>
        public MasterResourceAssetBundle MasterResourceAssetBundle { get; private set; } = new MasterResourceAssetBundle();

        public MasterResourceCatalog MasterResourceCatalog { get; private set; } = new MasterResourceCatalog();

        public MasterResourceLocalAsset MasterResourceLocalAsset { get; private set; } = new MasterResourceLocalAsset();

        /// <summary>
        /// Every table from here to MasterVoice is created empty with the object and is filled only
        /// by LoadMasterData. A table added as a new property also needs a Load call there, or it
        /// keeps its constructed state.
        /// </summary>
        public MasterAttackAbility MasterAttackAbility { get; private set; } = new MasterAttackAbility();

        public MasterAttackAbilityParam MasterAttackAbilityParam { get; private set; } = new MasterAttackAbilityParam();

        public MasterDefenseAbility MasterDefenseAbility { get; private set; } = new MasterDefenseAbility();

        public MasterDefenseAbilityParam MasterDefenseAbilityParam { get; private set; } = new MasterDefenseAbilityParam();

        public MasterDisappearAbility MasterDisappearAbility { get; private set; } = new MasterDisappearAbility();

        public MasterDisappearAbilityParam MasterDisappearAbilityParam { get; private set; } = new MasterDisappearAbilityParam();

        public MasterMoveAbility MasterMoveAbility { get; private set; } = new MasterMoveAbility();

        public MasterMoveAbilityParam MasterMoveAbilityParam { get; private set; } = new MasterMoveAbilityParam();

        public MasterOtherAbility MasterOtherAbility { get; private set; } = new MasterOtherAbility();

        public MasterOtherAbilityParam MasterOtherAbilityParam { get; private set; } = new MasterOtherAbilityParam();

        public MasterSummonAbility MasterSummonAbility { get; private set; } = new MasterSummonAbility();

        public MasterSummonAbilityParam MasterSummonAbilityParam { get; private set; } = new MasterSummonAbilityParam();

        public MasterAchievement MasterAchievement { get; private set; } = new MasterAchievement();

        public MasterAchievementAdventure MasterAchievementAdventure { get; private set; } = new MasterAchievementAdventure();

        public MasterAchievementCharacter MasterAchievementCharacter { get; private set; } = new MasterAchievementCharacter();

        public MasterAdventureCharacter MasterAdventureCharacter { get; private set; } = new MasterAdventureCharacter();

        public MasterAdventureSound MasterAdventureSound { get; private set; } = new MasterAdventureSound();

        public MasterAdventureStill MasterAdventureStill { get; private set; } = new MasterAdventureStill();

        public MasterAdventureTable MasterAdventureTable { get; private set; } = new MasterAdventureTable();

        public MasterAdventureTransition MasterAdventureTransition { get; private set; } = new MasterAdventureTransition();

        public MasterBattleConfig MasterBattleConfig { get; private set; } = new MasterBattleConfig();

        public MasterBattleText MasterBattleText { get; private set; } = new MasterBattleText();

        public MasterBattleResource MasterBattleResource { get; private set; } = new MasterBattleResource();

        public MasterBattleTable MasterBattleTable { get; private set; } = new MasterBattleTable();

        public MasterCampCard MasterCampCard { get; private set; } = new MasterCampCard();

        public MasterCampSearchResource MasterCampSearchResource { get; private set; } = new MasterCampSearchResource();

        public MasterCampSearchRewardTable MasterCampSearchRewardTable { get; private set; } = new MasterCampSearchRewardTable();

        public MasterCampTable MasterCampTable { get; private set; } = new MasterCampTable();

        public MasterChapterBattleLotTable MasterChapterBattleLotTable { get; private set; } = new MasterChapterBattleLotTable();

        public MasterChapterEventTable MasterChapterEventTable { get; private set; } = new MasterChapterEventTable();

        public MasterChapterPhaseTable MasterChapterPhaseTable { get; private set; } = new MasterChapterPhaseTable();

        public MasterChapterProgress MasterChapterProgress { get; private set; } = new MasterChapterProgress();

        public MasterChapterStrategyCard MasterChapterStrategyCard { get; private set; } = new MasterChapterStrategyCard();

        public MasterChapterStrategyCardDeck MasterChapterStrategyCardDeck { get; private set; } = new MasterChapterStrategyCardDeck();

        public MasterChapterTable MasterChapterTable { get; private set; } = new MasterChapterTable();

        public MasterCharacter MasterCharacter { get; private set; } = new MasterCharacter();

        public MasterCharacterBaseLife MasterCharacterBaseLife { get; private set; } = new MasterCharacterBaseLife();

        public MasterCharacterProfile MasterCharacterProfile { get; private set; } = new MasterCharacterProfile();

        public MasterCharacterResource MasterCharacterResource { get; private set; } = new MasterCharacterResource();

        public MasterConfigGuideItem MasterConfigGuideItem { get; private set; } = new MasterConfigGuideItem();

        public MasterConfigGuidePage MasterConfigGuidePage { get; private set; } = new MasterConfigGuidePage();

        public MasterConfigHelpItem MasterConfigHelpItem { get; private set; } = new MasterConfigHelpItem();

        public MasterConfigHelpPage MasterConfigHelpPage { get; private set; } = new MasterConfigHelpPage();

        public MasterConfigSound MasterConfigSound { get; private set; } = new MasterConfigSound();

        public MasterConfigSytem MasterConfigSytem { get; private set; } = new MasterConfigSytem();

        public MasterDeck MasterDeck { get; private set; } = new MasterDeck();

        public MasterDialog MasterDialog { get; private set; } = new MasterDialog();

        public MasterExtraAlbum MasterExtraAlbum { get; private set; } = new MasterExtraAlbum();

        public MasterExtraSound MasterExtraSound { get; private set; } = new MasterExtraSound();

        public MasterExtraStory MasterExtraStory { get; private set; } = new MasterExtraStory();

        public MasterExtraVoice MasterExtraVoice { get; private set; } = new MasterExtraVoice();

        public MasterGuideFooter MasterGuideFooter { get; private set; } = new MasterGuideFooter();

        public MasterGuideIcon MasterGuideIcon { get; private set; } = new MasterGuideIcon();

        public MasterPunishmentItem MasterPunishmentItem { get; private set; } = new MasterPunishmentItem();

        public MasterPunishmentTable MasterPunishmentTable { get; private set; } = new MasterPunishmentTable();

        public MasterPunishmentTransitionPattern MasterPunishmentTransitionPattern { get; private set; } = new MasterPunishmentTransitionPattern();

        public MasterPunishmentTurn MasterPunishmentTurn { get; private set; } = new MasterPunishmentTurn();

        public MasterPlayerRankExpTable MasterPlayerRankExpTable { get; private set; } = new MasterPlayerRankExpTable();

        public MasterResultPunishmentScore MasterResultPunishmentScore { get; private set; } = new MasterResultPunishmentScore();

        public MasterResultRankBorder MasterResultRankBorder { get; private set; } = new MasterResultRankBorder();

        public MasterResultScore MasterResultScore { get; private set; } = new MasterResultScore();

        public MasterResultUnlockContent MasterResultUnlockContent { get; private set; } = new MasterResultUnlockContent();

        public MasterRewardCard MasterRewardCard { get; private set; } = new MasterRewardCard();

        public MasterRewardTable MasterRewardTable { get; private set; } = new MasterRewardTable();

        public MasterRewardUnitLotTable MasterRewardUnitLotTable { get; private set; } = new MasterRewardUnitLotTable();

        public MasterActionSelectText MasterActionSelectText { get; private set; } = new MasterActionSelectText();

        public MasterShopText MasterShopText { get; private set; } = new MasterShopText();

        public MasterCampText MasterCampText { get; private set; } = new MasterCampText();

        public MasterCharacterSelectText MasterCharacterSelectText { get; private set; } = new MasterCharacterSelectText();

        public MasterCommonText MasterCommonText { get; private set; } = new MasterCommonText();

        public MasterResultText MasterResultText { get; private set; } = new MasterResultText();

        public MasterConfigText MasterConfigText { get; private set; } = new MasterConfigText();

        public MasterExtraText MasterExtraText { get; private set; } = new MasterExtraText();

        public MasterShopRarityLotTable MasterShopRarityLotTable { get; private set; } = new MasterShopRarityLotTable();

        public MasterShopTable MasterShopTable { get; private set; } = new MasterShopTable();

        public MasterShopUnitTable MasterShopUnitTable { get; private set; } = new MasterShopUnitTable();

        public MasterSkill MasterSkill { get; private set; } = new MasterSkill();

        public MasterSkillParam MasterSkillParam { get; private set; } = new MasterSkillParam();

        public MasterSoundBgm MasterSoundBgm { get; private set; } = new MasterSoundBgm();

        public MasterSoundSceneBgm MasterSoundSceneBgm { get; private set; } = new MasterSoundSceneBgm();

        public MasterSoundSe MasterSoundSe { get; private set; } = new MasterSoundSe();

        public MasterSoundUnitSe MasterSoundUnitSe { get; private set; } = new MasterSoundUnitSe();

        public MasterBattleStage MasterBattleStage { get; private set; } = new MasterBattleStage();

        public MasterText MasterText { get; private set; } = new MasterText();

        public MasterTutorial MasterTutorial { get; private set; } = new MasterTutorial();

        public MasterUnit MasterUnit { get; private set; } = new MasterUnit();

        public MasterUnitAbility MasterUnitAbility { get; private set; } = new MasterUnitAbility();

        public MasterUnitAttackType MasterUnitAttackType { get; private set; } = new MasterUnitAttackType();

        public MasterUnitLife MasterUnitLife { get; private set; } = new MasterUnitLife();

        public MasterUnitPower MasterUnitPower { get; private set; } = new MasterUnitPower();

        public MasterUnitRangeType MasterUnitRangeType { get; private set; } = new MasterUnitRangeType();

        public MasterUnitRarity MasterUnitRarity { get; private set; } = new MasterUnitRarity();

        public MasterUnitResource MasterUnitResource { get; private set; } = new MasterUnitResource();

        public MasterUnitSpeedType MasterUnitSpeedType { get; private set; } = new MasterUnitSpeedType();

        public MasterUnitType MasterUnitType { get; private set; } = new MasterUnitType();

        public MasterUnitUnlockCondition MasterUnitUnlockCondition { get; private set; } = new MasterUnitUnlockCondition();

        public MasterBattleVoice MasterBattleVoice { get; private set; } = new MasterBattleVoice();

        public MasterPunishmentVoice MasterPunishmentVoice { get; private set; } = new MasterPunishmentVoice();

        public MasterPunishmentStepVoice MasterPunishmentStepVoice { get; private set; } = new MasterPunishmentStepVoice();

        public MasterSystemVoice MasterSystemVoice { get; private set; } = new MasterSystemVoice();

        public MasterVoice MasterVoice { get; private set; } = new MasterVoice();

        /// <summary>
        /// In-memory copy of the save data that the game reads and changes. LoadCachingSaveData and
        /// LoadContinueGameData fill it from saveData, and the Save methods copy its System, Game,
        /// Config and Tutorial sections back.
        /// </summary>
        public CacheData Cache { get; private set; } = new CacheData();

        /// <summary>
        /// Prepared by Init and released in OnDestroy. LoadSaveData and Save both go through it, so
        /// they rely on Init having run first.
        /// </summary>
        private FileIO fileIO = new FileIO();

        /// <summary>
        /// Stays null until LoadSaveData succeeds or LoadDefaultSaveData runs. Every Save method,
        /// LoadContinueGameData and ExistsGameContinueSaveData read its members, so one of those
        /// two must come first.
        /// </summary>
        private SaveData saveData;

        /// <summary>
        /// Each flag is set only after every Load call in its pass returns. If a pass throws
        /// partway, the flag stays false and the next call starts that pass again from its first
        /// table, reloading tables that had already finished.
        /// </summary>
        private bool IsLoadedResourceMaster;
        private bool IsLoadedMaster;

        void Awake()
        {
            // When CheckInstance returns false the method stops here. Keeping the object across
            // scene loads and renaming it therefore happen only for the instance that passes the
            // check.
            if (CheckInstance() == false)
            {
                return;
            }

            DontDestroyOnLoad(gameObject);

            // Gives the persistent object a fixed name in the hierarchy, whatever name it had when
            // it was created.
            gameObject.name = nameof(DataManager);
        }

        public void Init()
        {
            fileIO.Init();
        }

        private void OnDestroy()
        {
            // Ties the FileIO's release to this object's destruction; DontDestroyOnLoad keeps that
            // object alive across scene changes.
            fileIO.Release();
        }

        public void LoadResourceMasterData()
        {
            // Repeat calls return at once, so this can be called from several start-up paths
            // without loading the tables twice.
            if (IsLoadedResourceMaster)
            {
                return;
            }

            MasterResourceAssetBundle.Load();
            MasterResourceCatalog.Load();
            MasterResourceLocalAsset.Load();

            IsLoadedResourceMaster = true;
        }

        public void LoadMasterData()
        {
            // This flag is separate from IsLoadedResourceMaster, and this method neither checks
            // nor runs the resource pass. Callers decide the order of the two passes.
            if (IsLoadedMaster)
            {
                return;
            }


            MasterAttackAbility.Load();
            MasterAttackAbilityParam.Load();
            MasterDefenseAbility.Load();
            MasterDefenseAbilityParam.Load();
            MasterDisappearAbility.Load();
            MasterDisappearAbilityParam.Load();
            MasterMoveAbility.Load();
            MasterMoveAbilityParam.Load();
            MasterOtherAbility.Load();
            MasterOtherAbilityParam.Load();
            MasterSummonAbility.Load();
            MasterSummonAbilityParam.Load();
            MasterAchievement.Load();
            MasterAchievementAdventure.Load();
            MasterAchievementCharacter.Load();
            MasterAdventureCharacter.Load();
            MasterAdventureSound.Load();
            MasterAdventureStill.Load();
            MasterAdventureTable.Load();
            MasterAdventureTransition.Load();
            MasterBattleConfig.Load();
            MasterBattleText.Load();
            MasterBattleResource.Load();
            MasterBattleTable.Load();
            MasterCampCard.Load();
            MasterCampSearchResource.Load();
            MasterCampSearchRewardTable.Load();
            MasterCampTable.Load();
            MasterChapterBattleLotTable.Load();
            MasterChapterEventTable.Load();
            MasterChapterPhaseTable.Load();
            MasterChapterProgress.Load();
            MasterChapterStrategyCard.Load();
            MasterChapterStrategyCardDeck.Load();
            MasterChapterTable.Load();
            MasterCharacter.Load();
            MasterCharacterBaseLife.Load();
            MasterCharacterProfile.Load();
            MasterCharacterResource.Load();
            MasterConfigGuideItem.Load();
            MasterConfigGuidePage.Load();
            MasterConfigHelpItem.Load();
            MasterConfigHelpPage.Load();
            MasterConfigSound.Load();
            MasterConfigSytem.Load();
            MasterDeck.Load();
            MasterDialog.Load();
            MasterExtraAlbum.Load();
            MasterExtraSound.Load();
            MasterExtraStory.Load();
            MasterExtraVoice.Load();
            MasterGuideFooter.Load();
            MasterGuideIcon.Load();
            MasterPunishmentItem.Load();
            MasterPunishmentTable.Load();
            MasterPunishmentTransitionPattern.Load();
            MasterPunishmentTurn.Load();
            MasterPlayerRankExpTable.Load();
            MasterResultPunishmentScore.Load();
            MasterResultRankBorder.Load();
            MasterResultScore.Load();
            MasterResultUnlockContent.Load();
            MasterRewardCard.Load();
            MasterRewardTable.Load();
            MasterRewardUnitLotTable.Load();
            MasterActionSelectText.Load();
            MasterShopText.Load();
            MasterCampText.Load();
            MasterCharacterSelectText.Load();
            MasterCommonText.Load();
            MasterResultText.Load();
            MasterConfigText.Load();
            MasterExtraText.Load();
            MasterShopRarityLotTable.Load();
            MasterShopTable.Load();
            MasterShopUnitTable.Load();
            MasterSkill.Load();
            MasterSkillParam.Load();
            MasterSoundBgm.Load();
            MasterSoundSceneBgm.Load();
            MasterSoundSe.Load();
            MasterSoundUnitSe.Load();
            MasterBattleStage.Load();
            MasterText.Load();
            MasterTutorial.Load();
            MasterUnit.Load();
            MasterUnitAbility.Load();
            MasterUnitAttackType.Load();
            MasterUnitLife.Load();
            MasterUnitPower.Load();
            MasterUnitRangeType.Load();
            MasterUnitRarity.Load();
            MasterUnitResource.Load();
            MasterUnitSpeedType.Load();
            MasterUnitType.Load();
            MasterUnitUnlockCondition.Load();
            MasterBattleVoice.Load();
            MasterPunishmentVoice.Load();
            MasterPunishmentStepVoice.Load();
            MasterSystemVoice.Load();
            MasterVoice.Load();

            IsLoadedMaster = true;
        }

        /// <summary>
        /// Returns false in three cases: the file is missing, reading it fails, or parsing yields
        /// null. In each case saveData and Cache are left as they were, which means saveData is
        /// still null on a first start. Only on success are both replaced.
        /// </summary>
        public bool LoadSaveData()
        {
            if (!fileIO.ExistsFile("", SaveDataFileName))
            {
                print("セーブデータがないのでロードに失敗");
                return false;
            }

            string str;
            if (!fileIO.ReadFile("", SaveDataFileName, out str))
            {
                print("セーブデータのロードに失敗");
                return false;
            }

            // The text read from disk goes through AESCryption.Decrypt before parsing, which pairs
            // with the Encrypt step in Save. The two steps must change together.
            str = AESCryption.Decrypt(str);

            // FromJson builds a new SaveData from the JSON text. A null result is treated as a
            // failed load.
            SaveData data = JsonUtility.FromJson<SaveData>(str);
            if (data == null)
            {
                print("セーブデータの展開に失敗");
                return false;
            }

            print("セーブデータのロードに成功");

            // The field must be assigned before LoadCachingSaveData runs, because that method
            // reads this field rather than taking a parameter.
            saveData = data;

            //メモリのキャッシュに適用しておく
            LoadCachingSaveData();

            return true;
        }

        /// <summary>
        /// 既に読み込まれたセーブデータを、キャッシュデータにロードする
        /// </summary>
        public void LoadCachingSaveData()
        {
            // Passes the whole saveData to Cache. If neither LoadSaveData nor LoadDefaultSaveData
            // has set it, the value passed is null.
            Cache.ApplySaveData(saveData);
        }

        /// <summary>
        /// デフォルトのセーブデータをロード
        /// </summary>
        public void LoadDefaultSaveData()
        {
            // Replaces any save data loaded earlier with a fresh SaveData in memory only. The file
            // is not touched until a Save method runs.
            print("デフォルトのセーブデータをロード");
            //デフォルトのセーブデータをロード
            saveData = new SaveData();

            //メモリのキャッシュに適用しておく
            LoadCachingSaveData();
        }

        /// <summary>
        /// ゲームデータのキャッシュに所有セーブデータのゲームデータをロードする
        /// コンテニュー処理などで使用する
        /// </summary>
        public void LoadContinueGameData()
        {
            // Only the game section is copied, into Cache.Game. The System, Config and Tutorial
            // sections in Cache keep their current values, so a continue restores the stored run
            // without undoing setting changes made since.
            Cache.Game.ApplySaveData(saveData.game);
        }

        /// <summary>
        /// システムデータセーブ
        /// </summary>
        public void SaveSystemData()
        {
            //キャッシュからセーブデータにデータを渡す
            saveData.system.ApplyCacheData(Cache.System);

            // Save serialises the whole saveData, so the other sections are written as they were
            // last copied from Cache, not as Cache holds them now. For example, a config change
            // made after the last SaveConfigData is not written by this call.
            Save();

            print("システムデータセーブ");
        }

        /// <summary>
        /// ゲームデータセーブ
        /// </summary>
        public void SaveGameData()
        {
            //キャッシュからセーブデータにデータを渡す
            saveData.game.ApplyCacheData(Cache.Game);

            // Like SaveSystemData, this copies only the game section. The system, config and
            // tutorial sections go to the file with whatever values saveData already held.
            Save();

            print("ゲームデータセーブ");
        }

        /// <summary>
        /// コンフィグセーブ
        /// </summary>
        public void SaveConfigData()
        {
            //キャッシュからセーブデータにデータを渡す
            saveData.config.ApplyCacheData(Cache.Config);

            // Copies only the config section before the full write. The game section on disk is
            // whatever SaveGameData or the last load left in saveData.
            Save();

            print("コンフィグデータセーブ");
        }

        /// <summary>
        /// チュートリアルデータセーブ
        /// </summary>
        public void SaveTutorialData()
        {
            //キャッシュからセーブデータにデータを渡す
            saveData.tutorial.ApplyCacheData(Cache.Tutorial);

            // Copies only the tutorial section. Pending changes in the other cache sections stay
            // unsaved until their own Save method or SaveAllData runs.
            Save();

            print("チュートリアルデータセーブ");
        }

        /// <summary>
        /// 全データセーブ
        /// </summary>
        public void SaveAllData()
        {
            //キャッシュからセーブデータにデータを渡す
            saveData.system.ApplyCacheData(Cache.System);
            // All four sections are copied before the single Save call. The file gets one write
            // whose every section matches the current Cache.
            saveData.game.ApplyCacheData(Cache.Game);
            saveData.config.ApplyCacheData(Cache.Config);
            saveData.tutorial.ApplyCacheData(Cache.Tutorial);

            Save();

            print("全データセーブ");
        }

        /// <summary>
        /// エクストラを解放しているか
        /// </summary>
        public bool IsUnlockExtra()
        {
            // Extras unlock once at least one character has been cleared: a ClearCharacterNum of 0
            // gives false, and 1 or more gives true. This reads Cache, so it reflects the
            // in-memory count even before that count is saved.
            return Cache.System.ClearCharacterNum >= 1;
        }

        /// <summary>
        /// ゲーム途中を保存したセーブデータが存在しているか
        /// </summary>
        public bool ExistsGameContinueSaveData()
        {
            // Reads saveData rather than Cache.Game, so it reflects the game section as last
            // loaded or saved. A characterId below 1 means there is no run to continue; 1 or more
            // means there is one.
            return saveData.game.characterId >= 1;
        }

        //-----------------------------------------------------
        //private処理
        //-----------------------------------------------------
        private void Save()
        {
            // JsonUtility serialises the fields of saveData. The text is then passed through
            // AESCryption.Encrypt and written to the same file name that LoadSaveData reads.
            string json = JsonUtility.ToJson(saveData);

            json = AESCryption.Encrypt(json);

            fileIO.WriteFile("", SaveDataFileName, json);

            // After the write call, the LoadingScene obtained through SceneManager is told to
            // PlaySaving. Every Save method triggers this, whether it saved one section or all
            // four.
            SceneManager.I.Get<LoadingScene>().PlaySaving();
        }
    }
}
