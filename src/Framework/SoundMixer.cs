/*
 * Creates channelNum copies of the SoundChannel prefab under this object on Awake, all routed to
 * one mixer group, and hands them out by index. SetVolume stores the linear value and writes it in
 * decibels to the mixer parameter named after the group plus "Volume".
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

namespace Framework {
    public sealed class SoundMixer : MonoBehaviour
    {
        private const float DecibelMin = -80.0f;
        private const float DecibelMax = 0.0f;
        
        [SerializeField] private AudioMixerGroup mixerGroup = null;
        [SerializeField] private SoundChannel channelPrefab = null;
        [SerializeField] private int channelNum = 1;

        private List<SoundChannel> channelList = new List<SoundChannel>();

        private float volume;

        // チャンネル数を外部に公開
        public int ChannelNum => channelNum;

        private void Awake() {
            // チャンネル生成
            for(int i = 0; i < channelNum; ++i)
            {
                SoundChannel channel = Instantiate(channelPrefab.gameObject, transform).GetComponent<SoundChannel>();
                channel.Init(mixerGroup, i);
                channelList.Add(channel);
            }
        }

        public void SetVolume(float volume) {
            this.volume = volume;
            mixerGroup.audioMixer.SetFloat(mixerGroup.name + "Volume", ConvertToDecibel(this.volume));
        }

        public float GetVolume() {
            return volume;
        }

        public SoundChannel GetChannel(int idx) {
            return channelList[idx];
        }

        // dB変換
        private float ConvertToDecibel(float volume) {
            // Takes 20·log10 of the linear volume and clamps it to -80..0 dB. So 0.5 gives about
            // -6 dB, 0 gives negative infinity and so -80, and values above 1 give 0.
            return Mathf.Clamp(20f * Mathf.Log10(volume), DecibelMin, DecibelMax);
        }
    }
}
