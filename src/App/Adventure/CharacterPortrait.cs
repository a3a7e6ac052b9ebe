/*
 * Controls one adventure character portrait. An Animator plays face, lip and sign states on
 * separate layers, a sprite fader handles visibility, and a coroutine moves the transform. Awake
 * starts the portrait at alpha 0. While a voice channel is attached, Update polls the sound
 * manager every frame and switches the lip layer between the lip_sync and lip_close states by the
 * playing volume. DetachVoiceChannel stops this and resets the mouth.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Framework;
using Project.Component;
using Project.Common;

namespace Project.App.Adventure
{
    /// <summary>
    /// アドベンチャャーキャラコントロールクラス
    /// </summary>
    public sealed class CharacterPortrait : MonoBehaviour
    {
        /// <summary>
        /// 口パク開始の音量
        /// </summary>
        const float LipSyncVoiceVolumeThreshold = 1.0f;

        /// <summary>
        /// 顔レイヤー
        /// </summary>
        const int FaceLayer = 2;

        /// <summary>
        /// 口レイヤー
        /// </summary>
        const int LipLayer = 3;

        /// <summary>
        /// 記号表示 レイヤー
        /// </summary>
        const int SignLayer = 4;

        // 記号表示タイプ
        public enum SignType
        {
            /// <summary>
            /// The sign command casts script integers to this enum, so declaration order fixes the
            /// numbering: Default is 0 and Sweat is 6.
            /// </summary>
            Default,
            Question,
            Exclamation,
            Joy,
            Anger,
            Gloomy,
            Sweat
        }

        /// <summary>
        /// 記号アニメ名辞書
        /// </summary>
        readonly Dictionary<SignType, string> SignAnimeNameDict = new Dictionary<SignType, string>
        {
            { SignType.Default, "sign_default" },
            { SignType.Question, "sign_question" },
            { SignType.Exclamation, "sign_exclamation" },
            { SignType.Joy, "sign_joy" },
            { SignType.Anger, "sign_anger" },
            { SignType.Gloomy, "sign_gloomy" },
            { SignType.Sweat, "sign_sweat" },
        };

        /// <summary>
        /// Write-only. It changes just the local X and keeps Y and Z, because localPosition is a
        /// Vector3 struct that has to be read, changed and assigned back.
        /// </summary>
        public float PosX { set { var v = transform.localPosition; v.x = value; transform.localPosition = v; } }

        /// <summary>
        /// 処理中フラグ
        /// </summary>
        public bool IsPlaying { get { return IsPlayingFade || IsMoving; } }

        /// <summary>
        /// フェード処理中フラグ
        /// </summary>
        public bool IsPlayingFade { get { return fader.IsPlaying; } }

        /// <summary>
        /// 移動処理中フラグ
        /// </summary>
        public bool IsMoving { get { return MoveCoroutine != null; } }

        /// <summary>
        /// Animator
        /// </summary>
        [SerializeField]
        Animator animator;

        /// <summary>
        /// SpriteRendererFader
        /// </summary>
        [SerializeField]
        SpriteRendererFader fader;

        /// <summary>
        /// 移動コルーチン
        /// </summary>
        Coroutine MoveCoroutine;

        /// <summary>
        /// 音声チャンネル
        /// </summary>
        int voiceChannel = -1;

        void Awake()
        {
            // Init runs before the first SetAlpha, and alpha 0 keeps every portrait invisible
            // until Show or FadeIn raises it.
            fader.Init();
            fader.SetAlpha(0f);

            // Keeps the current face, lip and sign layer states when the object is disabled and
            // enabled again, instead of resetting them.
            animator.keepAnimatorControllerStateOnDisable = true;
        }

        void Update()
        {
            // -1 means no voice channel is attached, so the lip layer is left alone.
            if (voiceChannel < 0) return;

            if (SoundManager.I.IsPlayingVoice(voiceChannel))
            {
                // The volume is multiplied by 1000 and compared with 1.0, so any raw volume above
                // 0.001 counts as speaking: 0.0005 gives 0.5 and plays lip_close, and 0.002 gives
                // 2 and plays lip_sync.
                float volume = SoundManager.I.GetPlayingVoiceVolume(voiceChannel) * 1000.0f;
                ChangeLip(volume > LipSyncVoiceVolumeThreshold ? 1 : 2);
            }
            else
            {
                // After the voice stops, the lip layer goes back to its default state on every
                // frame until the channel is detached.
                ChangeLip(0);
            }
        }

        /// <summary>
        /// フェードイン
        /// </summary>
        public void FadeIn(float duration)
        {
            fader.FadeIn(duration, null);
        }

        /// <summary>
        /// フェードアウト
        /// </summary>
        public void FadeOut(float duration, Action onFinish)
        {
            fader.FadeOut(duration, onFinish);
        }

        /// <summary>
        /// 速度を変更します
        /// </summary>
        /// <param name="speed">再生速度：0 の場合はアニメーションが停止し、スクラブ モードが有効な場合は時間の進行が安定します。</param>
        public void SetSpeed(float speed)
        {
            animator.speed = speed;
        }

        /// <summary>
        /// ポートレート移動
        /// </summary>
        public void MoveTo(float duration, Vector3 targetPos)
        {
            // Any running move is stopped first, so two coroutines never write the position
            // together.
            StopMove();
            // A zero or negative duration jumps straight to the target, which also keeps ProcMove
            // from dividing by zero.
            if (duration <= 0f)
            {
                transform.position = targetPos;
                return;
            }
            // The move starts from the current world position, so an interrupted move is continued
            // from wherever it was cut off.
            MoveCoroutine = StartCoroutine(ProcMove(duration, transform.position, targetPos));
        }

        /// <summary>
        /// ポートレート移動停止
        /// </summary>
        public void StopMove()
        {
            if (MoveCoroutine != null)
            {
                StopCoroutine(MoveCoroutine);
                MoveCoroutine = null;
            }
        }

        /// <summary>
        /// 表情変更
        /// </summary>
        public void ChangeFace(int id)
        {
            // Face state names are zero-padded to two digits, so id 3 plays facial_03 and id 12
            // plays facial_12.
            animator.Play(
                string.Format("facial_{0:D2}", id),
                FaceLayer);
        }

        /// <summary>
        /// 口パク変更
        /// </summary>
        public void ChangeLip(int id)
        {
            string name;
            // Only 1 and 2 have named states; 0 and every other value fall through to default.
            switch (id)
            {
                default:
                    name = "default";
                    break;

                case 1:
                    name = "lip_sync";
                    break;

                case 2:
                    name = "lip_close";
                    break;
            }

            animator.Play(name, LipLayer);
        }

        /// <summary>
        /// 記号表示
        /// </summary>
        public void SetSign(SignType type)
        {
            // An integer cast to SignType outside 0 to 6 is not a key in the dictionary, so the
            // indexer throws KeyNotFoundException.
            animator.Play(SignAnimeNameDict[type], SignLayer);
        }

        /// <summary>
        /// 表示
        /// </summary>
        public void Show()
        {
            fader.SetAlpha(1.0f);
        }

        /// <summary>
        /// 非表示
        /// </summary>
        public void Hide()
        {
            fader.SetAlpha(0.0f);
        }

        /// <summary>
        /// 音声チャンネルを接続
        /// </summary>
        public void AttachVoiceChannel(int channel)
        {
            // Update starts driving the lip layer from this channel on the next frame.
            voiceChannel = channel;
        }

        /// <summary>
        /// 音声チャンネルを切断
        /// </summary>
        public void DetachVoiceChannel()
        {
            voiceChannel = -1;
            // Resets the mouth so that it does not stay on the last lip-sync frame.
            ChangeLip(0);
        }

        /// <summary>
        /// 移動コルーチン
        /// </summary>
        /// <param name="duration">秒指定</param>
        IEnumerator ProcMove(float duration, Vector3 start, Vector3 end)
        {
            // Time is advanced before the position is set, so t can go past 1 on the last pass,
            // and Vector3.Lerp clamps it. For example, a duration of 0.5 with 0.2-second frames
            // gives t of 0.4, then 0.8, then 1.2, which is clamped to 1.
            float elapsed = 0;
            while (elapsed < duration)
            {
                elapsed += Time.deltaTime;
                transform.position = Vector3.Lerp(start, end, elapsed / duration);
                yield return null;
            }
            // Snaps exactly to the end point and clears the handle, so IsMoving becomes false.
            transform.position = end;
            MoveCoroutine = null;
        }
    }
}
