/*
 * Plays the cutscene for moving on to a later chapter: the player's flag is placed at the previous
 * enemy's map point, the map recolours from the previous chapter's ownership to the current one,
 * the player celebrates, then the next enemy is introduced and a VS display ends it. Setup must
 * run first: it stores the ids, resets the map and particles, and paints countries from the row
 * for chapter - 1. Play then applies the ids to characters, names and flags and starts ProcEvent.
 * Each stage waits on an idle or exited flag, voice playback, an animator state or a fixed delay,
 * and IsPlaying goes false after the last wait.
 */
using System.Collections;
using System.Collections.Generic;
using Framework;
using Project.Common;
using Project.Data;
using Project.Db;
using UnityEngine;

namespace Project.App.ChapterProgress
{
    /// <summary>
    /// チャプター進行イベント：次のチャプター
    /// </summary>
    public sealed class ChapterProgressNextEvent : MonoBehaviour, App.Common.IEvent
    {
        /// <summary>
        /// 背景
        /// </summary>
        [SerializeField]
        Bg bg;

        /// <summary>
        /// プレイヤーの旗
        /// </summary>
        [SerializeField]
        Flag playerFlag;

        /// <summary>
        /// 敵の旗
        /// </summary>
        [SerializeField]
        Flag enemyFlag;
        
        /// <summary>
        /// プレイヤーのキャラクターブロック
        /// </summary>
        [SerializeField]
        CharacterBlock playerCharaBlock;
        
        /// <summary>
        /// 敵のキャラクターブロック
        /// </summary>
        [SerializeField]
        CharacterBlock enemyCharaBlock;

        /// <summary>
        /// プレイヤーのキャラクター
        /// </summary>
        [SerializeField]
        Character playerCharacter;

        /// <summary>
        /// 敵のキャラクター
        /// </summary>
        [SerializeField]
        Character enemyCharacter;

        /// <summary>
        /// プレイヤーのキャラクターネーム
        /// </summary>
        [SerializeField]
        CharacterName playerCharaName;

        /// <summary>
        /// 敵のキャラクターネーム
        /// </summary>
        [SerializeField]
        CharacterName enemyCharaName;

        /// <summary>
        /// 地図
        /// </summary>
        [SerializeField]
        WorldMap map;

        /// <summary>
        /// 対戦表示
        /// </summary>
        [SerializeField]
        Duel duel;
        
        /// <summary>
        /// パーティクル
        /// </summary>
        [SerializeField]
        GameObject particleObj;

        /// <summary>
        /// アニメーター
        /// </summary>
        [SerializeField]
        Animator animator;
        
        /// <summary>
        /// チャプター
        /// </summary>
        int chapter;
        
        /// <summary>
        /// プレイヤーのキャラID
        /// </summary>
        int playerCharaId;

        /// <summary>
        /// 前の相手のキャラID
        /// </summary>
        int prevEnemyCharaId;
        
        /// <summary>
        /// 相手のキャラID
        /// </summary>
        int enemyCharaId;

        /// <summary>
        /// 演出再生フラグ
        /// </summary>
        public bool IsPlaying { get; private set; } = false;
        
        /// <summary>
        /// 演出の基底GameObject
        /// </summary>
        public GameObject RootObject => gameObject;

        /// <summary>
        /// セットアップ
        /// </summary>
        public void Setup(int chapter, int playerCharaId, int prevEnemyCharaId, int enemyCharaId)
        {
            // These fields are read later by Play and ProcEvent, so Setup has to be called before
            // Play.
            this.chapter = chapter;
            this.playerCharaId = playerCharaId;
            this.prevEnemyCharaId = prevEnemyCharaId;
            this.enemyCharaId = enemyCharaId;

            map.Enter(true);
            // The particles stay hidden until ProcEvent's Out animation has finished.
            particleObj.SetActive(false);
            bg.ApplyPlayerCharacterID(playerCharaId);
            bg.ApplyEnemyCharacterID(enemyCharaId);

            // The row for chapter - 1 is loaded so the map first shows the ownership from before
            // this chapter; ProcEvent repaints from the row for chapter. For chapter 3, Setup
            // paints row 2 and row 3 is painted after the flag lands.
            var data = DataManager.I.MasterChapterProgress.Get(playerCharaId, chapter - 1);
            
            // List position is the country index, so entry i colours country i.
            for (var i = 0; i < data.CountoryList.Length; i++) 
            {
                map.UpdateCountryColor(i, data.CountoryList[i]);
            }
        }

        /// <summary>
        /// 再生
        /// </summary>
        public void Play()
        {
            // IsPlaying is set before the coroutine starts so a caller polling right after Play
            // already sees true.
            IsPlaying = true;
            
            playerCharacter.ApplyCharacterID(playerCharaId);
            enemyCharacter.ApplyCharacterID(enemyCharaId);
            playerCharaName.ApplyCharacterID(playerCharaId);
            enemyCharaName.ApplyCharacterID(enemyCharaId);
            playerFlag.ApplyCharacterID(playerCharaId);
            enemyFlag.ApplyCharacterID(enemyCharaId);
            
            // The coroutine runs on this MonoBehaviour; Unity stops it if the GameObject is
            // deactivated, and IsPlaying would then stay true.
            StartCoroutine(ProcEvent());
        }
        
        /// <summary>
        /// 通常イベント処理コルーチン
        /// </summary>
        IEnumerator ProcEvent()
        {
            // 進行中のチャプターの情報
            var progressData = DataManager.I.MasterChapterProgress.Get(playerCharaId, chapter);
            
            // 親を切り替えて旗を動かす
            playerFlag.transform.SetParent(map.GetFlagPoint(prevEnemyCharaId), false);
            // The flag was re-parented with worldPositionStays false, so its local position is
            // kept relative to the new flag point.
            playerFlag.Enter();
            SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.ChapterFlag));
            while (!playerFlag.IsIdle)
            {
                yield return null;
            }
            
            // Repainting only after the flag reports idle makes the colour change follow the
            // flag's arrival.
            for (var i = 0; i < progressData.CountoryList.Length; i++) 
            {
                map.UpdateCountryColor(i, progressData.CountoryList[i]);
            }
            
            // ディレイ
            yield return new WaitForSeconds(playerFlagWaitDuration);

            // プレイヤーのキャラを喜び顔
            playerCharacter.ChangeFace(CharacterPrefab.FaceType.Fun);
            
            // プレイヤーキャラ入場
            playerCharacter.Enter();
            while (!playerCharacter.IsIdle)
            {
                yield return null;
            }
            
            // ジングル
            SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.ChapterWinJingle));
            // After the IsEntry trigger, layer 0 is polled each frame until its current state
            // carries the Loop tag. There is no timeout, so the controller must reach a
            // Loop-tagged state for the sequence to go on.
            animator.SetTrigger("IsEntry");
            while (true)
            {
                var animHash = animator.GetCurrentAnimatorStateInfo(0).tagHash;
                if (animHash == Animator.StringToHash("Loop"))
                {
                    break;
                }
                
                yield return null;
            }
            
            // The win voice is for the character reported by VoiceManager; the loop waits until no
            // voice is playing.
            SoundManager.I.PlaySystemVoice(playerCharaId , VoiceManager.I.GetPlayingCharacterVsWinVoiceRID());
            while (SoundManager.I.IsPlayingVoice())
            {
                yield return null;
            }
            
            // BGM
            SoundManager.I.PlayBgm(DataManager.I.MasterSoundSceneBgm.Get(MasterSoundSceneBgmConst.ROW.ChapterProgressBgmRID), false, true);
            
            // アウトアニメ再生
            animator.SetTrigger("IsOut");
            // Waits for a state tagged Out to play through once. normalizedTime runs from 0 to 1
            // over the first pass, so 0.97 keeps waiting and 1.0 breaks. Checking the tag first
            // keeps the previous state's time from ending the wait early.
            while (true)
            {
                var state = animator.GetCurrentAnimatorStateInfo(0);
                if (state.tagHash == Animator.StringToHash("Out"))
                {
	                if (state.normalizedTime >= 1.0f)
	                {
		                break;
	                }
                }
                
                yield return null;
            }
            // Particles appear only once the Out animation is done.
            particleObj.SetActive(true);
            
            // プレイヤーキャラを退場させる
            playerCharaBlock.Exit();
            // This loop continues while IsExited is false and ends as soon as it is true.
            while (!playerCharaBlock.IsExited)
            {
                yield return null;
            }
            // The face is reset before the block is hidden so it does not carry into the later
            // re-entry.
            playerCharacter.ChangeFace(CharacterPrefab.FaceType.None);
            // The block is hidden for one full frame by the yield between the two calls before it
            // is shown again.
            playerCharaBlock.SetActive(false);
            yield return null;
            playerCharaBlock.SetActive(true);
            
            // 地図を左へ移動させる
            map.MoveToLeft();
            
            // 敵キャラ入場
            SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.ChapterAppearChara));
            // The map move above is not awaited, so the enemy enters while the map may still be
            // moving. Character, name and flag then enter one after another, each awaited.
            enemyCharacter.Enter();
            while (!enemyCharacter.IsIdle)
            {
                yield return null;
            }
            enemyCharaName.Enter();
            while (!enemyCharaName.IsIdle)
            {
                yield return null;
            }
            
            // The enemy flag goes to the enemy's own map point, while the player flag went to the
            // previous enemy's point.
            enemyFlag.transform.SetParent(map.GetFlagPoint(enemyCharaId), false);
            enemyFlag.Enter();
            SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.ChapterFlag));
            while (!enemyFlag.IsIdle)
            {
                yield return null;
            }
            
            // ボイス
            SoundManager.I.PlaySystemVoice(enemyCharaId , VoiceManager.I.GetCharacterVsVoiceRID(enemyCharaId));
            while (SoundManager.I.IsPlayingVoice())
            {
                yield return null;
            }
            
            // 地図を中央へ移動させる
            map.MoveToCenter();
            
            // 再度入場してポーズ
            playerCharacter.Enter();
            playerCharaName.Enter();
            // With &&, the loop ends as soon as either the character or the name reports idle; the
            // other may still be animating.
            while (!playerCharacter.IsIdle && !playerCharaName.IsIdle)
            {
                yield return null;
            }
            
            // ディレイ
            yield return new WaitForSeconds(duelBeforeWaitDuration);
            // Both faces turn angry after the delay and before the VS display enters.
            playerCharacter.ChangeFace(CharacterPrefab.FaceType.Angry);
            enemyCharacter.ChangeFace(CharacterPrefab.FaceType.Angry);

            // VS を飛ばす
            SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.ChapterVS));
            duel.Enter();
            while (!duel.IsIdle)
            {
                yield return null;
            }
            // The two duel voices start back to back with no wait between them; the loop below
            // waits until IsPlayingVoice reports false.
            SoundManager.I.PlaySystemVoice(playerCharaId , VoiceManager.I.GetCharacterDuelVoiceRID(playerCharaId));
            SoundManager.I.PlaySystemVoice(enemyCharaId , VoiceManager.I.GetCharacterDuelVoiceRID(enemyCharaId));
            while (SoundManager.I.IsPlayingVoice())
            {
                yield return null;
            }
            // IsPlaying going false after this delay is the only completion signal this class
            // gives.
            yield return new WaitForSeconds(duelAfterWaitDuration);

            // イベント終了
            IsPlaying = false;
        }

        /// <summary>
        /// 旗のディレイ
        /// </summary>
        [SerializeField] 
        float playerFlagWaitDuration = 0.8f;

        /// <summary>
        /// ディレイ
        /// </summary>
        [SerializeField] 
        float duelBeforeWaitDuration = 0.8f;

        /// <summary>
        /// ディレイ
        /// </summary>
        [SerializeField] 
        float duelAfterWaitDuration = 1.0f;
    }
}
