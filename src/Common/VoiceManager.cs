/*
 * Keeps one persistent instance that picks and resolves character voice lines. Each getter looks
 * up a row in a system, battle, punishment or step voice master, reads one voice ID from it, and
 * returns that voice's RID from MasterVoice. The brand and title calls are drawn at random among
 * characters whose system voice is not muted, and are stored in VoiceInfo objects that hold 0 and
 * 0 when no character qualifies. The playing character comes from the extra-mode ID when that mode
 * is on, and otherwise from the game cache.
 */
using System.Collections.Generic;
using Framework;
using Project.Data;
using Project.Define;
using UnityEngine;

namespace Project.Common
{
    /// <summary>
    /// ボイス管理
    /// </summary>
    public sealed class VoiceManager : SingletonMonoBehaviour<VoiceManager>
    {
        /// <summary>
        /// ボイスの情報
        /// </summary>
        public sealed class VoiceInfo
        {
            /// <summary>
            /// Holds the drawn character and the RID of that character's line, and is written only
            /// through SetID.
            /// </summary>
            public int CharacterID { get; private set; }
            public int RID { get; private set; }

            public void SetID(int charaId, int rid)
            {
                CharacterID = charaId;
                RID = rid;
            }

            /// <summary>
            /// Character 0 with RID 0 stands for no voice; LotBrandCall and LotTitleCall store it
            /// when no character can speak.
            /// </summary>
            public void Reset()
            {
                SetID(0, 0);
            }
        }

        /// <summary>
        /// ブランドコールボイスの情報
        /// </summary>
        public VoiceInfo BrandCallVoice { get; private set; } = new VoiceInfo();

        /// <summary>
        /// タイトルコールボイスの情報
        /// </summary>
        public VoiceInfo TitleCallVoice { get; private set; } = new VoiceInfo();

        private void Awake()
        {
            // Only when CheckInstance passes does this object survive scene loads and get renamed;
            // otherwise Awake stops here.
            if (!CheckInstance())
                return;

            DontDestroyOnLoad(gameObject);

            name = "VoiceManager";
        }

        /// <summary>
        /// ブランドコールボイスを抽選
        /// </summary>
        public void LotBrandCall()
        {
            // Zero comes back when every character has muted system voice, and the previous draw
            // is then cleared rather than kept.
            var charaId = LotSystemVoiceCharacterID();
            if (charaId <= 0)
            {
                BrandCallVoice.Reset();
                return;
            }

            var data = DataManager.I.MasterSystemVoice.Get(charaId);
            // Two lookups: the system voice row maps the character to a voice ID, and MasterVoice
            // maps that ID to its RID.
            BrandCallVoice.SetID(charaId, DataManager.I.MasterVoice.Get(data.BrandCallVoiceID).RID);
        }

        /// <summary>
        /// タイトルコールボイスを抽選
        /// </summary>
        public void LotTitleCall()
        {
            // This is drawn independently of LotBrandCall, so the title call may come from a
            // different character than the brand call.
            var charaId = LotSystemVoiceCharacterID();
            if (charaId <= 0)
            {
                TitleCallVoice.Reset();
                return;
            }

            var data = DataManager.I.MasterSystemVoice.Get(charaId);
            TitleCallVoice.SetID(charaId, DataManager.I.MasterVoice.Get(data.TitleCallVoiceID).RID);
        }

        /// <summary>
        /// キャラ選択・購入画面時のボイス
        /// </summary>
        public int GetCharaSelectVoiceRID(int charaId)
        {
            // Same two-step lookup as the brand call, but the character is given by the caller
            // instead of drawn.
            return DataManager.I.MasterVoice.Get(DataManager.I.MasterSystemVoice.Get(charaId).CharaSelectVoiceID).RID;
        }

        /// <summary>
        /// キャラ選択後のボイス
        /// </summary>
        public int GetCharaSelectedVoiceRID(int charaId)
        {
            // Each character-based getter here differs only in which voice ID column of the system
            // voice row it reads.
            return DataManager.I.MasterVoice.Get(DataManager.I.MasterSystemVoice.Get(charaId).CharaSelectedVoiceID).RID;
        }

        /// <summary>
        /// キャラクターの対戦開始ボイス
        /// </summary>
        public int GetCharacterDuelVoiceRID(int charaId)
        {
            return DataManager.I.MasterVoice.Get(DataManager.I.MasterSystemVoice.Get(charaId).DuelVoiceID).RID;
        }

        /// <summary>
        /// キャラクターとの対戦時のボイス
        /// </summary>
        public int GetCharacterVsVoiceRID(int charaId)
        {
            return DataManager.I.MasterVoice.Get(DataManager.I.MasterSystemVoice.Get(charaId).VsVoiceID).RID;
        }

        /// <summary>
        /// キャラクターの終了ボイス(キャラ指定なしの場合は0を返す)
        /// </summary>
        public int GetCharacterQuitVoiceRID(int charaId)
        {
            // Zero or a negative ID means no character, so both lookups are skipped and 0 is
            // returned, the same RID a reset VoiceInfo holds.
            if (charaId <= 0)
                return 0;
            return DataManager.I.MasterVoice.Get(DataManager.I.MasterSystemVoice.Get(charaId).QuitVoiceID).RID;
        }

        /// <summary>
        /// キャラクター解放時のボイス
        /// </summary>
        public int GetCharacterUnlockVoiceRID(int charaId)
        {
            return DataManager.I.MasterVoice.Get(DataManager.I.MasterSystemVoice.Get(charaId).UnlockVoiceID).RID;
        }

        /// <summary>
        /// キャラクタローディング時のボイス
        /// </summary>
        public int GetCharacterLoadingVoiceRID(int charaId)
        {
            return DataManager.I.MasterVoice.Get(DataManager.I.MasterSystemVoice.Get(charaId).LoadingVoiceID).RID;
        }

        /// <summary>
        /// キャラクタロングローディング時のボイス
        /// </summary>
        public int GetCharacterLongLoadingVoiceRID(int charaId)
        {
            // This is a separate column from LoadingVoiceID, read from the same system voice row.
            return DataManager.I.MasterVoice.Get(DataManager.I.MasterSystemVoice.Get(charaId).LongLoadingVoiceID).RID;
        }

        /// <summary>
        /// 現在プレイ中のキャラの行動選択ボイスのVoiceRID取得
        /// </summary>
        public int GetPlayingCharacterActionSelectVoiceRID()
        {
            // The character comes from GetPlayingCharacterID, so in extra mode an out-of-range
            // extra ID resolves to character 1's line.
            return DataManager.I.MasterVoice.Get(DataManager.I.MasterSystemVoice.Get(GetPlayingCharacterID()).ActionSelectVoiceID).RID;
        }

        /// <summary>
        /// 現在プレイ中のキャラの行動選択後ボイスのVoiceRID取得
        /// </summary>
        public int GetPlayingCharacterActionSelectedVoiceRID()
        {
            return DataManager.I.MasterVoice.Get(DataManager.I.MasterSystemVoice.Get(GetPlayingCharacterID()).ActionSelectedVoiceID).RID;
        }

        /// <summary>
        /// 現在プレイ中のキャラのショップボイスのVoiceRID取得
        /// </summary>
        public int GetPlayingCharacterShopVoiceRID()
        {
            return DataManager.I.MasterVoice.Get(DataManager.I.MasterSystemVoice.Get(GetPlayingCharacterID()).ShopVoiceID).RID;
        }

        /// <summary>
        /// 現在プレイ中のキャラの野営ボイスのVoiceRID取得
        /// </summary>
        public int GetPlayingCharacterCampVoiceRID()
        {
            return DataManager.I.MasterVoice.Get(DataManager.I.MasterSystemVoice.Get(GetPlayingCharacterID()).CampVoiceID).RID;
        }

        /// <summary>
        /// 現在プレイ中のキャラの対戦勝利時の台詞VoiceRID取得
        /// </summary>
        public int GetPlayingCharacterVsWinVoiceRID()
        {
            return DataManager.I.MasterVoice.Get(DataManager.I.MasterSystemVoice.Get(GetPlayingCharacterID()).VsWinVoiceID).RID;
        }

        /// <summary>
        /// 現在プレイ中のキャラで全ゲームクリアしたときの台詞VoiceRID取得
        /// </summary>
        public int GetPlayingCharacterAllGameClearVoiceRID()
        {
            return DataManager.I.MasterVoice.Get(DataManager.I.MasterSystemVoice.Get(GetPlayingCharacterID()).AllGameClearVoiceID).RID;
        }

        /// <summary>
        /// 現在プレイ中のキャラの終了ボイスのVoiceRID取得
        /// </summary>
        public int GetPlayingCharacterQuitVoiceRID()
        {
            // Reads the same QuitVoiceID column as GetCharacterQuitVoiceRID, with the character
            // taken from GetPlayingCharacterID instead of passed in.
            return DataManager.I.MasterVoice.Get(DataManager.I.MasterSystemVoice.Get(GetPlayingCharacterID()).QuitVoiceID).RID;
        }

        /// <summary>
        /// ゲームオーバー時のボイス
        /// </summary>
        public int GetPlayingCharacterGameOverVoice()
        {
            // As with the other playing-character getters, the ID is resolved at call time, so
            // turning extra mode on or off changes which character answers.
            return DataManager.I.MasterVoice.Get(DataManager.I.MasterSystemVoice.Get(GetPlayingCharacterID()).GameOverVoiceID).RID;
        }

        /// <summary>
        /// レベルアップ時のボイス
        /// </summary>
        public int GetPlayingCharacterLevelUpVoice()
        {
            return DataManager.I.MasterVoice.Get(DataManager.I.MasterSystemVoice.Get(GetPlayingCharacterID()).LevelUpVoiceID).RID;
        }

        /// <summary>
        /// キャラクターがスキル使用時に使用する台詞
        /// </summary>
        public int GetCharacterBattleUseSkillVoiceRID(int charaId, int enemyId)
        {
            // Battle lines are keyed by the speaking character and the enemy, so one character can
            // have different lines for each enemy.
            var data = DataManager.I.MasterBattleVoice.Get(charaId, enemyId);
            return DataManager.I.MasterVoice.Get(data.UseSkillVoiceID).RID;
        }

        /// <summary>
        /// キャラクターが中ダメージ時に使用する台詞
        /// </summary>
        public int GetCharacterBattleMiddleDamageVoiceRID(int charaId, int enemyId)
        {
            var data = DataManager.I.MasterBattleVoice.Get(charaId, enemyId);
            return DataManager.I.MasterVoice.Get(data.MiddleDamageVoiceID).RID;
        }

        /// <summary>
        /// キャラクターが大ダメージ時に使用する台詞1
        /// </summary>
        public int GetCharacterBattleLargeDamage1VoiceRID(int charaId, int enemyId)
        {
            // The three large-damage lines are separate columns of one battle row, and the caller
            // chooses which of 1 to 3 to play.
            var data = DataManager.I.MasterBattleVoice.Get(charaId, enemyId);
            return DataManager.I.MasterVoice.Get(data.LargeDamage1VoiceID).RID;
        }

        /// <summary>
        /// キャラクターが大ダメージ時に使用する台詞2
        /// </summary>
        public int GetCharacterBattleLargeDamage2VoiceRID(int charaId, int enemyId)
        {
            var data = DataManager.I.MasterBattleVoice.Get(charaId, enemyId);
            return DataManager.I.MasterVoice.Get(data.LargeDamage2VoiceID).RID;
        }

        /// <summary>
        /// キャラクターが大ダメージ時に使用する台詞3
        /// </summary>
        public int GetCharacterBattleLargeDamage3VoiceRID(int charaId, int enemyId)
        {
            var data = DataManager.I.MasterBattleVoice.Get(charaId, enemyId);
            return DataManager.I.MasterVoice.Get(data.LargeDamage3VoiceID).RID;
        }

        /// <summary>
        /// キャラクターが負けた時に使用する台詞
        /// </summary>
        public int GetCharacterBattleLoseVoiceRID(int charaId, int enemyId)
        {
            // Keyed the same way as the other battle lines: charaId is the speaker and enemyId the
            // other key.
            var data = DataManager.I.MasterBattleVoice.Get(charaId, enemyId);
            return DataManager.I.MasterVoice.Get(data.LoseVoiceID).RID;
        }

        /// <summary>
        /// 現在プレイ中のキャラのスキルゲージMAX時に使用する台詞
        /// </summary>
        public int GetPlayingCharacterBattleSkillGaugeMaxVoiceRID()
        {
            // Passes 0 as the enemy key, so this reads the playing character's row for enemy 0
            // rather than one tied to a specific enemy.
            var data = DataManager.I.MasterBattleVoice.Get(GetPlayingCharacterID(), 0);
            return DataManager.I.MasterVoice.Get(data.SkillGaugeMaxVoiceID).RID;
        }

        /// <summary>
        /// プレイ中のキャラが対象のキャラに勝利した時に使用する台詞
        /// </summary>
        public int GetPlayingCharacterBattleWinVoiceRID(int enemyId)
        {
            // Here the playing character is the speaker and enemyId the second key of the pair.
            var data = DataManager.I.MasterBattleVoice.Get(GetPlayingCharacterID(), enemyId);
            return DataManager.I.MasterVoice.Get(data.WinVoiceID).RID;
        }

        /// <summary>
        /// キャラクター戦闘時のターン経過時に使用する台詞
        /// </summary>
        public int GetCharacterTurnVoiceRID(int charaId)
        {
            // Like the gauge line, the turn line uses enemy key 0.
            var data = DataManager.I.MasterBattleVoice.Get(charaId, 0);
            return DataManager.I.MasterVoice.Get(data.TurnVoiceID).RID;
        }

        /// <summary>
        /// キャラクターを責めるときのスタート時のボイス
        /// </summary>
        public int GetCharacterPunishmentStartVoiceRID(int targetCharaId, int playerCharaId)
        {
            // Punishment rows are keyed by target character first and player character second, so
            // swapping the arguments reads a different row.
            var data = DataManager.I.MasterPunishmentVoice.Get(targetCharaId, playerCharaId);
            return DataManager.I.MasterVoice.Get(data.StartVoiceID).RID;
        }

        /// <summary>
        /// キャラクターを責めるときの終了時のボイス
        /// </summary>
        public int GetCharacterPunishmentFinishVoiceRID(int targetCharaId, int playerCharaId)
        {
            // Same target-then-player key as the start line, reading the finish column.
            var data = DataManager.I.MasterPunishmentVoice.Get(targetCharaId, playerCharaId);
            return DataManager.I.MasterVoice.Get(data.FinishVoiceID).RID;
        }

        /// <summary>
        /// キャラクターを責めるときのスライムを使う時のボイス
        /// </summary>
        public int GetCharacterPunishmentUseSlimeVoiceRID(int targetCharaId, int playerCharaId)
        {
            // Same key again, reading the slime column.
            var data = DataManager.I.MasterPunishmentVoice.Get(targetCharaId, playerCharaId);
            return DataManager.I.MasterVoice.Get(data.UseSlimeVoiceID).RID;
        }

        /// <summary>
        /// キャラクターを責める時のため息ボイス
        /// </summary>
        public int GetCharacterPunishmentSighVoiceRID(int punishmentVoiceId, int step)
        {
            // Step lines are keyed by a punishment voice ID and a step type, and Sigh selects the
            // sigh row.
            var data = DataManager.I.MasterPunishmentStepVoice.Get
                (punishmentVoiceId, MasterPunishmentStepVoice.StepType.Sigh);
            
            // step indexes the row's StepVoiceID collection directly, so it must run from 0 to one
            // less than its length; for example, step 2 reads the third voice ID.
            return DataManager.I.MasterVoice.Get(data.StepVoiceID[step]).RID;
        }

        /// <summary>
        /// キャラクターを責める時のフリータップボイス
        /// </summary>
        public int GetCharacterPunishmentFreeTapVoiceRID(int punishmentVoiceId, int step)
        {
            var data = DataManager.I.MasterPunishmentStepVoice.Get
                (punishmentVoiceId, MasterPunishmentStepVoice.StepType.FreeTap);
            
            // Same indexing as the sigh line, applied to the FreeTap row.
            return DataManager.I.MasterVoice.Get(data.StepVoiceID[step]).RID;
        }

        /// <summary>
        /// キャラクターを責める時のIdleボイス
        /// </summary>
        public int GetCharacterPunishmentIdleVoiceRID(int punishmentVoiceId, int step)
        {
            var data = DataManager.I.MasterPunishmentStepVoice.Get
                (punishmentVoiceId, MasterPunishmentStepVoice.StepType.Idle);
            
            // Same indexing, applied to the Idle row.
            return DataManager.I.MasterVoice.Get(data.StepVoiceID[step]).RID;
        }

        /// <summary>
        /// キャラクターの大好きな時のボイス
        /// </summary>
        public int GetCharacterPunishmentVeryLikeVoiceRID(int punishmentVoiceId, int step)
        {
            var data = DataManager.I.MasterPunishmentStepVoice.Get
                (punishmentVoiceId, MasterPunishmentStepVoice.StepType.VeryLike);
            
            // Same indexing, applied to the VeryLike row.
            return DataManager.I.MasterVoice.Get(data.StepVoiceID[step]).RID;
        }

        /// <summary>
        /// キャラクターの好きな時のボイス
        /// </summary>
        public int GetCharacterPunishmentLikeVoiceRID(int punishmentVoiceId, int step)
        {
            var data = DataManager.I.MasterPunishmentStepVoice.Get
                (punishmentVoiceId, MasterPunishmentStepVoice.StepType.Like);
            // Same indexing, applied to the Like row.
            return DataManager.I.MasterVoice.Get(data.StepVoiceID[step]).RID;
        }

        /// <summary>
        /// キャラクターの嫌いな時のボイス
        /// </summary>
        public int GetCharacterPunishmentDisLikeVoiceRID(int punishmentVoiceId, int step)
        {
            var data = DataManager.I.MasterPunishmentStepVoice.Get
                (punishmentVoiceId, MasterPunishmentStepVoice.StepType.Dislike);
            // Same indexing, applied to the Dislike row.
            return DataManager.I.MasterVoice.Get(data.StepVoiceID[step]).RID;
        }

        /// <summary>
        /// プレイ中のキャラクターID取得
        /// </summary>
        public int GetPlayingCharacterID()
        {
            // Extra mode overrides the normal game character.
            if (DataManager.I.Cache.Local.IsPlayingExtra)
            {
                // An extra ID outside 1 to CharacterNumMax falls back to character 1; with a max
                // of 10, for example, 0 or 11 returns 1 and 7 returns 7.
                if (DataManager.I.Cache.Local.ExtraCharacterID <= 0
                    || DataManager.I.Cache.Local.ExtraCharacterID > GameConfig.CharacterNumMax)
                    return 1;
                return DataManager.I.Cache.Local.ExtraCharacterID;
            }

            // Outside extra mode the game cache ID is returned as stored, with no range fallback.
            return DataManager.I.Cache.Game.CharacterID;
        }
        
        /// <summary>
        /// システム音声を再生するキャラを抽選
        /// </summary>
        public int LotSystemVoiceCharacterID()
        {
            // The candidate list is rebuilt on each call from every character in the master, in
            // master order.
            var allData = DataManager.I.MasterCharacter.GetAll();

            List<int> charaIdList = new List<int>();
            for (int i = 0; i < allData.Count; ++i)
            {
                // ミュートしてないキャラのみ
                if (!DataManager.I.Cache.Config.Sound.GetCharaVoiceCacheData(allData[i].ID)
                        .IsMuteSystemVoice)
                    charaIdList.Add(allData[i].ID);
            }

            // An empty list returns 0, which the lot methods treat as no speaker through their
            // charaId <= 0 check.
            if (charaIdList.Count <= 0)
                return 0;
            
            // リストからキャラクターIDを抽選
            return charaIdList[Random.Range(0, charaIdList.Count)];
        }
    }
}
