/*
 * Drives one AudioSource: plain, looping and one-shot playback, pause and resume, and volume fades
 * run by a coroutine. Fades use unscaled time, so they keep going when Time.timeScale is 0. Play,
 * FadeIn, Stop, FadeOut and SkipFadeIn first stop any running fade, so only one coroutine writes
 * the volume. GetVolume samples the current output to give a rough level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;

namespace Framework {
    [RequireComponent(typeof(AudioSource))]
    public sealed class SoundChannel : MonoBehaviour
    {
        /// <summary>
        /// Sample buffer for GetOutputData. Its length sets how many samples GetVolume averages,
        /// and Play and FadeIn zero it.
        /// </summary>
        private float[] waveData = new float[1024];

        private AudioSource audioSource;
        private Coroutine coroutine;

        private void Awake() {
            audioSource = GetComponent<AudioSource>();
        }

        public void Init(AudioMixerGroup mixer, int channel) {
            audioSource.outputAudioMixerGroup = mixer;
            gameObject.name = "Channel " + channel;
        }

        // Audioの再生
        public void Play(AudioClip clip, bool loop) {
            StopFade();
            Array.Clear(waveData,0,waveData.Length);
            audioSource.volume = 1.0f;
            audioSource.clip = clip;
            audioSource.loop = loop;
            audioSource.Play();
        }

        // Audioのフェードイン再生
        public void FadeIn(AudioClip clip, bool loop, float duration) {
            Array.Clear(waveData,0,waveData.Length);
            audioSource.volume = 0.0f;
            audioSource.clip = clip;
            audioSource.loop = loop;
            audioSource.Play();
            StopFade();
            coroutine = StartCoroutine(ProcFade(0.0f, 1.0f, duration));
        }

        // AudioのOneShot再生
        // NOTE: 効果音用
        public void PlayOnShot(AudioClip clip) {
            // PlayOneShot leaves audioSource.clip unset. A channel used only this way therefore
            // reports IsPlaying false, and Pause, FadeOut and SkipFadeIn do nothing on it.
            audioSource.PlayOneShot(clip);
        }

        // Audioの一時停止
        public void Pause() {
            if (!IsPlaying()) {
                return;
            }

            audioSource.Pause();
        }

        // Audioの再開
        public void Resume() {
            audioSource.UnPause();
        }

        // Audioの中止
        public void Stop() {
            if (IsPlaying()) {
                StopFade();
                audioSource.Stop();
            }
            // The clip is cleared even when nothing was playing, which makes IsPlaying false from
            // then on.
            audioSource.clip = null;
        }

        // Audioのフェードアウト停止
        public void FadeOut(float duration) {
            if (!IsPlaying()) {
                return;
            }
            StopFade();

            // When the fade reaches 0 it calls Stop, which also clears the clip.
            coroutine = StartCoroutine(ProcFade(1.0f, 0.0f, duration, () => Stop()));
        }
        
        // Audioのフェードインを飛ばす
        public void SkipFadeIn() {
            if (!IsPlaying()) {
                return;
            }
            StopFade();
            audioSource.volume = 1.0f;
        }

        // フェード処理共通
        private IEnumerator ProcFade(float from, float to, float duration,System.Action onFinish = null) {
            // The volume runs linearly from from to to over duration seconds of unscaled time: a
            // fade from 0 to 1 over 2 s reaches 0.25 after 0.5 s. With duration 0 or less the loop
            // is skipped and the volume jumps straight to to.
            float elapsed = 0f;
            while (elapsed < duration) {
                elapsed += Time.unscaledDeltaTime;
                audioSource.volume = Mathf.Lerp(from, to, elapsed / duration);

                yield return null;
            }

            audioSource.volume = to;
            onFinish?.Invoke();
            coroutine = null;
        }

        // フェード中断
        private void StopFade() {
            if (coroutine == null) {
                return;
            }
            StopCoroutine(coroutine);
        }

        // Audioの再生状態チェック
        public bool IsPlaying() {
            if (audioSource.clip == null) {
                return false;
            }
            return audioSource.isPlaying;
        }

        // ミュートのオン・オフ
        public void SetMute(bool isMute) {
            audioSource.mute = isMute;
        }

        public float GetVolume() {
            if( audioSource == null ) {
                return 0f;
            }
            audioSource.GetOutputData(waveData, 0);
            // Mean absolute amplitude of the latest 1024 output samples of channel 0: near 0 for
            // silence and up to 1 at full scale.
            return waveData.Select(x => Mathf.Abs(x)).Sum() / waveData.Length;
        }
    }
}
