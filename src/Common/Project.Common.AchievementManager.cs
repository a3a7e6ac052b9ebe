/*
 * Loads cached save data and master achievement rows to decide which Steam achievements to unlock,
 * then reports each one through the private Achievement helper, which sets the row's SteamAPI name
 * and stores stats at once. The story, character-clear, all-unit, all-level and player-rank checks
 * verify progress from DataManager's cache first. The battle-win, punishment, no-continue and
 * rank-perfect methods unlock every row of their condition type without checking anything here, so
 * callers must invoke them only once the condition holds. DataManager must already be loaded, and
 * the Steam API must be initialized before any method runs.
 */
using System.Linq;
using UnityEngine;

using Framework;

using Project.Data;
using Project.Define;
using Steamworks;

namespace Project.Common
{
    /// <summary>
    /// 実績管理
    /// </summary>
    public sealed class AchievementManager : SingletonMonoBehaviour<AchievementManager>
    {
        #region プロパティ


        #endregion

        #region 生成・破棄


        //----------------------------------------
        // 生成.
        // 空のゲームオブジェクトにアタッチして使用すること.
        //----------------------------------------
        private void Awake()
        {
            // When CheckInstance reports false, the rest of the setup is skipped for this object.
            if (CheckInstance() == false)
            {
                return;
            }

            // Keeps the manager alive across scene loads so achievement checks can be called from
            // any scene.
            DontDestroyOnLoad(this.gameObject);

            this.gameObject.name = "AchievementManager";
        }


        #endregion

        #region public変数


        #endregion
        
        #region private変数


        #endregion

        #region パブリック関数


        //----------------------------------------
        // ストーリー閲覧実績チェック
        //----------------------------------------
        public void CheckReadStory(int advId)
        {
            // 達成条件アドベンチャーチェック
            var achieveList = DataManager.I.MasterAchievement.GetFromConditionType(MasterAchievement.ConditionType.ReadStory);
            // Each ReadStory achievement names a group of adventures through TargetADVID; only
            // groups containing advId are evaluated, so reading one story rechecks just the
            // achievements it can affect.
            foreach (var achieve in achieveList)
            {
                var advList = DataManager.I.MasterAchievementAdventure.Get(achieve.TargetADVID);
                // 達成条件に指定しているアドベンチャーかチェック
                if (advList.Any(x => x.ADVID == advId))
                {
                    // 全部閲覧したかチェック
                    int readCount = 0;
                    foreach (var adv in advList)
                    {
                        // The read flag comes from the cached extra data, so advId must already be
                        // marked read before this method is called, or the count falls one short.
                        if (DataManager.I.Cache.System.Extra.IsReadAdv(adv.ADVID))
                        {
                            readCount++;
                        }
                    }
                    // Example: a group of 3 adventures with all 3 read gives 3 <= 3 and unlocks;
                    // with 2 read nothing happens. An empty group never gets here because Any
                    // returns false.
                    if (advList.Count <= readCount)
                    {
                        // 達成
                        Achievement(achieve);
                    }
                }
            }
        }

        //----------------------------------------
        // 戦闘勝利回数実績チェック
        //----------------------------------------
        public void AchieveBattleWinCount()
        {
            // 達成条件チェック
            var achieveList = DataManager.I.MasterAchievement.GetFromConditionType(MasterAchievement.ConditionType.BattleWinCount);
            // Every row of this type is unlocked as soon as the method runs; no win count is
            // compared in this method.
            foreach (var achieve in achieveList)
            {
                // 達成
                Achievement(achieve);
            }
        }

        //----------------------------------------
        // 罰ゲームプレイ回数実績チェック
        // cache:SystemCacheData.cs PunishmentPlayCount, セーブ必要
        //----------------------------------------
        public void AchievePunishmentPlayCount()
        {
            // 達成条件チェック
            var achieveList = DataManager.I.MasterAchievement.GetFromConditionType(MasterAchievement.ConditionType.PunishmentPlayCount);
            foreach (var ach in achieveList)
            {
                // 達成
                Achievement(ach);
            }
        }

        //----------------------------------------
        // キャラクタークリア実績チェック
        // cache:CharacterStatusCacheData.cs IsGameClear, セーブ必要
        //----------------------------------------
        public void CheckCharacterClear(int charaId)
        {
            // 達成条件キャラクターチェック
            var achieveList = DataManager.I.MasterAchievement.GetFromConditionType(MasterAchievement.ConditionType.CharacterClear);
            foreach (var achieve in achieveList)
            {
                // Same grouping scheme as the story check: TargetCharacterID selects a list of
                // characters that must all be cleared.
                var charaList = DataManager.I.MasterAchievementCharacter.Get(achieve.TargetCharacterID);
                // 達成条件に指定しているキャラクターかチェック
                if (charaList.Any(x => x.CharacterID == charaId))
                {
                    // 全員クリアしたかチェック
                    int clearCount = 0;
                    foreach (var chara in charaList)
                    {
                        // Relies on IsGameClear for charaId already being set in the cache before
                        // this call.
                        if (DataManager.I.Cache.System.GetCharacterStatusCacheData(chara.CharacterID).IsGameClear)
                        {
                            clearCount++;
                        }
                    }
                    // Example: 4 listed characters with 4 cleared unlocks; 3 cleared waits for the
                    // next clear.
                    if (charaList.Count <= clearCount)
                    {
                        // 達成
                        Achievement(achieve);
                    }
                }
            }
        }

        //----------------------------------------
        // 罰ゲーム再生完了状態チェック
        // cache:SystemCacheData.cs Punishments, セーブ必要
        //----------------------------------------
        public void AchievePunishmentPerfect()
        {
            // 達成条件チェック
            var achieveList = DataManager.I.MasterAchievement.GetFromConditionType(MasterAchievement.ConditionType.PunishmentPerfect);
            foreach (var ach in achieveList)
            {
                // 達成
                Achievement(ach);
            }
        }

        //----------------------------------------
        // コンティニューなし、ゲームクリア実績チェック
        //----------------------------------------
        public void AchieveNoContinueClear()
        {
            // 達成条件チェック
            var achieveList = DataManager.I.MasterAchievement.GetFromConditionType(MasterAchievement.ConditionType.NoContinueClear);
            foreach (var ach in achieveList)
            {
                // 達成
                Achievement(ach);
            }
        }

        //----------------------------------------
        // 全キャラクターのゲームランクが全てPERFECTになった
        //----------------------------------------
        public void AchieveGameRankPerfectClear()
        {
            // 達成条件チェック
            var achieveList = DataManager.I.MasterAchievement.GetFromConditionType(MasterAchievement.ConditionType.GameRankPerfectClear);
            foreach (var ach in achieveList)
            {
                // 達成
                Achievement(ach);
            }
        }

        //----------------------------------------
        // 全ユニットが解放された
        //----------------------------------------
        public void CheckAllUnitUnlock()
        {
            // 達成条件
            var achieveList = DataManager.I.MasterAchievement.GetFromConditionType(MasterAchievement.ConditionType.AllUnitUnlock);

            // 全ユニット
            var masterUnitList = DataManager.I.MasterUnit.GetAll();
            // 現在解放済みのユニット
            int unlockUnitNum = 0;
            // Counts unlocked units across the whole master list; any single locked unit blocks
            // the achievement.
            foreach (var unit in masterUnitList)
            {
                if (DataManager.I.Cache.System.IsUnlockUnit(unit.ID, 0))
                {
                    unlockUnitNum++;
                }
            }

            // 未達成の場合は以下の実績に関連する演算を行わない
            if (unlockUnitNum < masterUnitList.Count)
            {
                // If fewer units are unlocked than exist, nothing is reported. An empty master
                // list gives 0 < 0, which is false, so the achievement unlocks.
                return;
            }

            // 達成条件チェック
            foreach (var ach in achieveList)
            {
                // 達成
                Achievement(ach);
            }
        }

        //----------------------------------------
        // 全キャラクターのレベルが全て最大になった
        // cache:CharacterStatusCacheData.cs Level
        //----------------------------------------
        public void CheckAllCharacterLevelMax()
        {
            // 達成条件
            var achieveList = DataManager.I.MasterAchievement.GetFromConditionType(MasterAchievement.ConditionType.AllCharacterLevelMax);

            // 全キャラクター
            var masterCharacterList = DataManager.I.MasterCharacter.GetAll();
            // 最大レベルのキャラクター
            int maxLvCharacterNum = 0;
            foreach (var charactaer in masterCharacterList)
            {
                // A character counts once its cached level reaches or passes
                // GameConfig.CharacterLevelMax.
                if (DataManager.I.Cache.System.GetCharacterStatusCacheData(charactaer.ID).Level >= GameConfig.CharacterLevelMax)
                {
                    maxLvCharacterNum++;
                }
            }

            // 未達成の場合は以下の実績に関連する演算を行わない
            if (maxLvCharacterNum < masterCharacterList.Count)
            {
                // Same all-or-nothing rule as the unit check: 9 of 10 characters at max level
                // reports nothing.
                return;
            }

            // 達成条件チェック
            foreach (var ach in achieveList)
            {
                // 達成
                Achievement(ach);
            }
        }

        //----------------------------------------
        // プレイヤーランク最大
        // cache:SystemCacheData.cs PlayerRank
        //----------------------------------------
        public void CheckPlayerRankMax()
        {
            // 達成条件
            var achieveList = DataManager.I.MasterAchievement.GetFromConditionType(MasterAchievement.ConditionType.PlayerRankMax);

            // プレイヤーランクが最大の場合に限り以下の実績に関連する演算を行う
            if (DataManager.I.Cache.System.PlayerRank < GameConfig.PlayerRankMax)
            {
                // Any rank below GameConfig.PlayerRankMax leaves the achievement untouched.
                return;
            }

            // 達成条件チェック
            foreach (var ach in achieveList)
            {
                // 達成
                Achievement(ach);
            }
        }

        public void ResetAllAchievement()
        {
            // Passing true makes Steam reset achievements as well as stats for the current user.
            SteamUserStats.ResetAllStats(true);
        }

        #endregion

        #region プライベート関数


        //----------------------------------------
        // 実績解除.
        //----------------------------------------
        void Achievement(MasterAchievement.Data data)
        {
            // The SteamAPI field must match an achievement API name configured on Steam for the
            // call to set anything.
            SteamUserStats.SetAchievement(data.SteamAPI);
            // Stats are stored after every single unlock, so a loop over N rows sends N store
            // requests.
            SteamUserStats.StoreStats();
        }

        #endregion
    }
}
