/*
 * Plays a chapter's opening cutscene: the map appears, the player character enters and a flag is
 * placed at the player's own map point, then the enemy is introduced and both face off under a VS
 * display. Setup stores the chapter and both character ids and paints country colours from the
 * current chapter's row. Play applies the ids to characters, names and flags and starts ProcEvent,
 * which moves on only when each piece is idle, a voice has finished or a fixed delay has passed.
 * Unlike the next-chapter event, the map is painted once in Setup and not repainted during the
 * sequence.
 */
using System.Collections;
using System.Collections.Generic;
using Framework;
using Project.Common;
using Project.Db;
using UnityEngine;

namespace Project.App.ChapterProgress
{
    /// <summary>
    /// チャプター進行イベント：旗を建てて始める
    /// </summary>
    public class ChapterProgressStartEvent : MonoBehaviour, App.Common.IEvent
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
        /// チャプター
        /// </summary>
        int chapter;
        
        /// <summary>
        /// プレイヤーのキャラID
        /// </summary>
        int playerCharaId;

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
        public void Setup(int chapter, int playerCharaId, int enemyCharaId)
        {
            // Stored for Play and ProcEvent, so Setup has to run before Play.
            this.chapter = chapter;
            this.playerCharaId = playerCharaId;
            this.enemyCharaId = enemyCharaId;
            
            bg.ApplyPlayerCharacterID(playerCharaId);
            bg.ApplyEnemyCharacterID(enemyCharaId);
            
            // This uses the row for chapter itself, not chapter - 1, so the map shows this
            // chapter's ownership from the start.
            var data = DataManager.I.MasterChapterProgress.Get(playerCharaId, chapter);
            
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
            // Set before the coroutine starts so polling right after Play sees true.
            IsPlaying = true;
            
            playerCharacter.ApplyCharacterID(playerCharaId);
            enemyCharacter.ApplyCharacterID(enemyCharaId);
            playerCharaName.ApplyCharacterID(playerCharaId);
            enemyCharaName.ApplyCharacterID(enemyCharaId);
            playerFlag.ApplyCharacterID(playerCharaId);
            enemyFlag.ApplyCharacterID(enemyCharaId);
            
            StartCoroutine(ProcEvent());
        }
        
        /// <summary>
        /// 通常イベント処理コルーチン
        /// </summary>
        IEnumerator ProcEvent()
        {
            // The BGM starts at the very beginning here, whereas the next-chapter event starts it
            // only after the win voice.
            SoundManager.I.PlayBgm(DataManager.I.MasterSoundSceneBgm.Get(MasterSoundSceneBgmConst.ROW.ChapterProgressBgmRID), false, true);
            
            // 地図を登場させる
            map.Enter(false);
            // The map must finish entering before the delay and the rightward move begin.
            while (!map.IsIdle)
            {
                yield return null;
            }
            
            // ディレイ
            yield return new WaitForSeconds(mapWaitDuration);

            // 地図が右へ移動
            map.MoveToRight();
            
            // プレイヤーキャラ入場
            SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.ChapterAppearChara));
            // MoveToRight is not awaited, so the player character enters while the map may still
            // be moving.
            playerCharacter.Enter();
            while (!playerCharacter.IsIdle)
            {
                yield return null;
            }
            playerCharaName.Enter();
            while (!playerCharaName.IsIdle)
            {
                yield return null;
            }
            
            // 親を切り替えて旗を動かす
            playerFlag.transform.SetParent(map.GetFlagPoint(playerCharaId), false);
            // The flag was re-parented to the player's own map point with worldPositionStays
            // false, keeping its local offset from that point.
            playerFlag.Enter();
            SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.ChapterFlag));
            while (!playerFlag.IsIdle)
            {
                yield return null;
            }
            // The character-selected voice plays once the flag is idle; the loop waits until no
            // voice is playing.
            SoundManager.I.PlaySystemVoice(playerCharaId , VoiceManager.I.GetCharaSelectedVoiceRID(playerCharaId));
            while (SoundManager.I.IsPlayingVoice())
            {
                yield return null;
            }
            
            // 退場
            playerCharaBlock.Exit();
            // This loop continues while IsExited is false and ends as soon as it is true.
            while (!playerCharaBlock.IsExited)
            {
                yield return null;
            }
            // The block is hidden for one full frame by the yield before it is shown again.
            playerCharaBlock.SetActive(false);
            yield return null;
            playerCharaBlock.SetActive(true);
            
            // 地図を左へ移動させる
            map.MoveToLeft();
            
            // 敵キャラ入場
            SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.ChapterAppearChara));
            // MoveToLeft is not awaited; the enemy character, name and flag then enter in turn,
            // each awaited.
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
            
            enemyFlag.transform.SetParent(map.GetFlagPoint(enemyCharaId), false);
            // The enemy flag is placed at the enemy's own map point.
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
            // With &&, the loop ends once either the character or the name reports idle.
            while (!playerCharacter.IsIdle && !playerCharaName.IsIdle)
            {
                yield return null;
            }
            
            // ディレイ
            yield return new WaitForSeconds(duelBeforeWaitDuration);
            playerCharacter.ChangeFace(CharacterPrefab.FaceType.Angry);
            enemyCharacter.ChangeFace(CharacterPrefab.FaceType.Angry);

            // VS を飛ばす
            SoundManager.I.PlayOnShotSe(DataManager.I.MasterSoundSe.Get(MasterSoundSeConst.ROW.ChapterVS));
            duel.Enter();
            while (!duel.IsIdle)
            {
                yield return null;
            }
            // Both duel voices start back to back, and the loop waits until IsPlayingVoice reports
            // false.
            SoundManager.I.PlaySystemVoice(playerCharaId , VoiceManager.I.GetCharacterDuelVoiceRID(playerCharaId));
            SoundManager.I.PlaySystemVoice(enemyCharaId , VoiceManager.I.GetCharacterDuelVoiceRID(enemyCharaId));
            while (SoundManager.I.IsPlayingVoice())
            {
                yield return null;
            }
            // IsPlaying goes false only after this final delay.
            yield return new WaitForSeconds(duelAfterWaitDuration);

            // イベント終了
            IsPlaying = false;
        }

        /// <summary>
        /// 地図のディレイ
        /// </summary>
        [SerializeField] 
        float mapWaitDuration = 1.0f;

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

        /// <summary>
        /// 最初のキャラボイス
        /// </summary>
        IEnumerator ProcFirstChapterVoice()
        {
            // Plays the player's duel voice and then the enemy's VS voice strictly in turn,
            // waiting for silence after each, unlike ProcEvent's duel step, which starts two
            // voices at once.
            SoundManager.I.PlaySystemVoice(playerCharaId , VoiceManager.I.GetCharacterDuelVoiceRID(playerCharaId));
            while (SoundManager.I.IsPlayingVoice())
            {
                yield return null;
            }
            SoundManager.I.PlaySystemVoice(enemyCharaId , VoiceManager.I.GetCharacterVsVoiceRID(enemyCharaId));
            while (SoundManager.I.IsPlayingVoice())
            {
                yield return null;
            }
        }
    }
}
