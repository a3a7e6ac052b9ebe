// Stand-in for Unity's AudioSource, AudioClip, AudioMixer and AudioMixerGroup: they hold the values set on them; no sound is played.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; }
    }

    public sealed class AudioSource : Behaviour
    {
        float volumeValue = 1f;
        bool playing, paused;
        float startTime, pauseTime;
        int playFrame;

        public AudioClip clip { get; set; }
        public float volume { get => volumeValue; set => volumeValue = Mathf.Clamp01(value); }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }

        // Playing from Play until Stop; a clip that does not loop ends once its length has passed
        // (in unscaled time), and never before the next frame.
        public bool isPlaying =>
            playing && !paused && clip != null &&
            (loop || Time.frameCount == playFrame || Time.realtimeSinceStartup - startTime < clip.length);

        public void Play()
        {
            if (clip == null) return;
            playing = true;
            paused = false;
            startTime = Time.realtimeSinceStartup;
            playFrame = Time.frameCount;
        }

        public void PlayOneShot(AudioClip clip) { }

        public void Pause()
        {
            if (!playing || paused) return;
            paused = true;
            pauseTime = Time.realtimeSinceStartup;
        }

        public void UnPause()
        {
            if (!paused) return;
            paused = false;
            startTime += Time.realtimeSinceStartup - pauseTime;
        }

        public void Stop() { playing = false; paused = false; }

        // Nothing is played, so the output is silence.
        public void GetOutputData(float[] samples, int channel) => Array.Clear(samples, 0, samples.Length);
    }
}

namespace UnityEngine.Audio
{
    public sealed class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value) { values[name] = value; return true; }
    }

    public sealed class AudioMixerGroup : Object
    {
        // A blank group belongs to a blank mixer of its own.
        public AudioMixer audioMixer { get; } = new AudioMixer();
    }
}
