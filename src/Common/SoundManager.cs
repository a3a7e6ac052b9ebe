/*
 * A persistent singleton that routes audio to four SoundMixer groups (master, BGM, SE and voice),
 * each addressed by channel index, and loads clips by rid through AssetLoader. Every BGM call uses
 * channel 0 of the BGM mixer, and PlayingBgmRID remembers the current rid so that a repeated
 * request is skipped. SE one-shots use channel 0, while PlayMulltipleSE gives each rid its own
 * channel from 1 upward through seChannelUsageList. Voice playback keeps voiceChannelUsageList,
 * which pairs character IDs with channels and is pruned of finished channels before lookups. A
 * character's new line goes to its current channel, and other characters take the first idle one.
 */
using UnityEngine;
using System.Collections.Generic;
using Project.Component;
using Framework;

namespace Project.Common
{
    public sealed class SoundManager : SingletonMonoBehaviour<SoundManager>
    {
        /// <summary>
        /// Pairs a character ID with the voice channel it is using. Both values are fixed once
        /// constructed.
        /// </summary>
        private struct ChannelUsageData
        {
            public int ID { get; private set; }
            public int Channel { get; private set; }

            public ChannelUsageData(int id, int channel)
            {
                ID = id;
                Channel = channel;
            }
        }

        /// <summary>
        /// Channel 0 also carries every BGM call, and its value fills index 0 of seChannelUsageList
        /// as a placeholder.
        /// </summary>
        public const int OnShotSEChannel = 0;
        public const int BackLogVoiceChnnel = 3;
        /// <summary>
        /// PauseAllVoice skips this channel, so voice on channel 3 keeps playing through a pause.
        /// </summary>
        public const int NotPauseVoiceChannel = 3;

        /// <summary>
        /// -1 means no BGM. PlayBgm and FadeInBgm set it, and StopBgm and FadeOutBgm reset it.
        /// </summary>
        public int PlayingBgmRID { get; private set; } = -1;

        [SerializeField]
        private SoundMixer masterMixer;

        [SerializeField]
        private SoundMixer bgmMixer;

        [SerializeField]
        private SoundMixer seMixer;

        [SerializeField]
        private SoundMixer voiceMixer;

        /// <summary>
        /// Index i holds the rid last assigned to SE channel i. Index 0 is a placeholder, so
        /// assignment starts at channel 1.
        /// </summary>
        List<int> seChannelUsageList = null;
        /// <summary>
        /// Holds at most one entry per voice channel, because RegisterVoiceChannelUsage replaces
        /// any older entry for the same channel.
        /// </summary>
        private List<ChannelUsageData> voiceChannelUsageList = new List<ChannelUsageData>();

        private void Awake()
        {
            // A second instance stops here, so the setup below runs only for the instance that
            // passes CheckInstance.
            if (CheckInstance() == false) { return; }

            DontDestroyOnLoad(gameObject);
            gameObject.name = "SoundManager";

            // The list is created here rather than at the field, so it exists only on the instance
            // that passed the check.
            seChannelUsageList = new List<int>();
            seChannelUsageList.Add(OnShotSEChannel);
        }

        /// <summary>
        /// マスター音量設定
        /// </summary>
        public void SetMasterVolume( float volume )
        {
            masterMixer.SetVolume( volume );
        }

        /// <summary>
        /// BGM音量設定
        /// </summary>
        public void SetBgmVolume( float volume )
        {
            bgmMixer.SetVolume( volume );
        }

        /// <summary>
        /// SE音量設定
        /// </summary>
        public void SetSeVolume( float volume )
        {
            seMixer.SetVolume( volume );
        }

        /// <summary>
        /// Voice音量設定
        /// </summary>
        public void SetVoiceVolume( float volume )
        {
            voiceMixer.SetVolume( volume );
        }

        /// <summary>
        /// BGM再生
        /// </summary>
        public void PlayBgm( int rid, bool isForceStart = false, bool isLoop = true )
        {
            // This call comes before the duplicate check, so it runs even when playback is
            // skipped.
            DataManager.I.Cache.System.Extra.PlayedBgmFromRid( rid );

            // 再生しようとしているものと同じBGMが流れていた場合は処理を流さないように
            if (isForceStart == false)
            {
                // For example, with rid 5 playing, PlayBgm(5) returns early, and PlayBgm(5, true)
                // restarts the track.
                if (PlayingBgmRID == rid)
                {
                    return;
                }
            }

            PlayingBgmRID = rid;

            bgmMixer.GetChannel( OnShotSEChannel ).Play( AssetLoader.I.GetAsset<AudioClip>( rid ), isLoop );
        }

        /// <summary>
        /// BGM一時停止
        /// </summary>
        public void PauseBgm()
        {
            bgmMixer.GetChannel( OnShotSEChannel ).Pause();
        }

        /// <summary>
        /// BGM再開
        /// </summary>
        public void ResumeBgm()
        {
            bgmMixer.GetChannel( OnShotSEChannel ).Resume();
        }

        /// <summary>
        /// BGM停止
        /// </summary>
        public void StopBgm()
        {
            PlayingBgmRID = -1;
            bgmMixer.GetChannel( OnShotSEChannel ).Stop();
        }

        /// <summary>
        /// BGMフェードイン再生
        /// </summary>
        public void FadeInBgm( int rid, float duration )
        {
            // Unlike PlayBgm, this has no same-track check and always loops.
            PlayingBgmRID = rid;
            bgmMixer.GetChannel( OnShotSEChannel ).FadeIn( AssetLoader.I.GetAsset<AudioClip>( rid ), true, duration );
        }

        /// <summary>
        /// BGMフェードアウト
        /// </summary>
        public void FadeOutBgm( float duration )
        {
            PlayingBgmRID = -1;
            bgmMixer.GetChannel( OnShotSEChannel ).FadeOut( duration );
        }

        /// <summary>
        /// BGMフェードインをスキップする
        /// </summary>
        public void SkipFadeInBgm()
        {
            bgmMixer.GetChannel( OnShotSEChannel ).SkipFadeIn();

        }

        /// <summary>
        /// SE再生
        /// </summary>
        public void PlayOnShotSe( int rid )
        {
            seMixer.GetChannel( OnShotSEChannel ).PlayOnShot( AssetLoader.I.GetAsset<AudioClip>( rid ) );
        }

        /// <summary>
        /// SE再生
        /// </summary>
        public void PlayOnShotSe( AudioClip audioClip )
        {
            seMixer.GetChannel( OnShotSEChannel ).PlayOnShot( audioClip );
        }

		/// <summary>
		/// Plays a non-looping clip on the SE channel chosen for this rid, so repeats of one rid
		/// share a channel and different rids use separate ones.
		/// </summary>
		public void PlayMulltipleSE( int rid)
		{
			int channel = GetApplytoRIDUseSEChannelIndex(rid);

			seMixer.GetChannel( channel ).Play( AssetLoader.I.GetAsset<AudioClip>( rid ), false);
		}

        /// <summary>
        /// AudioClip取得
        /// prefabに指定するため引数でのActionは作成しない
        /// </summary>
        public AudioClip GetSeAudioClip( int rid )
        {
            return AssetLoader.I.GetAsset<AudioClip>( rid );
        }

        /// <summary>
        /// 冒険中ボイス再生、使用したチャンネルを返す
        /// </summary>
        public int PlayAdventureVoice( int characterId, int rid )
        {
            // Pruning first frees the channels of lines that have ended, so the lookups below do
            // not see stale entries.
            UpdateVoiceChannelUseage();

            // キャラボイスがミュート設定されていた場合はAudioClip再生処理を流さないように
            if (DataManager.I.Cache.Config.Sound.GetCharaVoiceCacheData( characterId ).IsMuteAdventureVoice)
            {
                // Returns -1 both when the voice is muted and when no channel is free.
                return -1;
            }

            // 既に再生しているチャンネルか
            int channel = FindUsingVoiceChannelFromCharacterID( characterId );

            // A character that is still speaking is sent to its own channel, so a new line goes
            // there instead of using a second channel.
            if (channel < 0)
            {
                // チャンネルを順番に探索して未使用のチャンネルを見つける
                channel = FindUnusedVoiceChannel();
            }

            // チャンネルが空いていなかったら再生しない
            if (channel < 0)
            {
                return -1;
            }

            voiceMixer.GetChannel( channel ).Play( AssetLoader.I.GetAsset<AudioClip>( rid ), false );
            // Records the pair, so the next line from this character finds this channel.
            RegisterVoiceChannelUsage( characterId, channel );

            return channel;
        }

        /// <summary>
        /// Plays on a channel chosen by the caller, with no pruning and no entry in the usage list.
        /// FindUnusedVoiceChannel still treats that channel as busy while IsPlaying is true.
        /// </summary>
        public void PlayAdventureVoice( int characterId, int rid, int channel )
        {
            // キャラボイスがミュート設定されていた場合はAudioClip再生処理を流さないように
            if (DataManager.I.Cache.Config.Sound.GetCharaVoiceCacheData( characterId ).IsMuteAdventureVoice)
            {
                return;
            }

            voiceMixer.GetChannel( channel ).Play( AssetLoader.I.GetAsset<AudioClip>( rid ), false );
        }

        /// <summary>
        /// 家・図鑑ボイス再生
        /// </summary>
        public void PlaySystemVoice( int characterId, int rid )
        {
            // Pruning runs before the ID checks, so it happens even when the call is rejected.
            UpdateVoiceChannelUseage();

            // キャラクターIDが不正な場合は正常な値が入っていない場合は再生しない
            if (characterId <= 0)
            {
                return;
            }

            // IDが不正な場合は正常な値が入っていない場合は再生しない
            if (rid <= 0)
            {
                return;
            }

            // キャラボイスがミュート設定されていた場合はAudioClip再生処理を流さないように
            if (DataManager.I.Cache.Config.Sound.GetCharaVoiceCacheData( characterId ).IsMuteSystemVoice)
            {
                return;
            }

            // 既に再生しているIDか
            int channel = FindUsingVoiceChannelFromCharacterID( characterId );

            if(channel < 0)
            {
                // チャンネルを順番に探索して未使用のチャンネルを見つける
                channel = FindUnusedVoiceChannel();
            }

            // チャンネルが空いていなかったら再生しない
            if (channel < 0)
            {
                return;
            }

            voiceMixer.GetChannel( channel ).Play( AssetLoader.I.GetAsset<AudioClip>( rid ), false );
            RegisterVoiceChannelUsage( characterId, channel );
        }

        /// <summary>
        /// Plays on the given channel without the ID checks and without recording channel usage.
        /// </summary>
        public void PlaySystemVoice( int characterId, int rid, int channnel )
        {
            // キャラボイスがミュート設定されていた場合はAudioClip再生処理を流さないように
            if (DataManager.I.Cache.Config.Sound.GetCharaVoiceCacheData( characterId ).IsMuteSystemVoice)
            {
                return;
            }

            voiceMixer.GetChannel(channnel).Play(AssetLoader.I.GetAsset<AudioClip>(rid), false);
        }


        /// <summary>
        /// 全Voice停止
        /// </summary>
        public void StopAllVoice()
        {
            for (int i = 0; i < voiceMixer.ChannelNum; ++i)
            {
                voiceMixer.GetChannel( i ).Stop();
            }

            // Every channel is stopped first, so the prune that follows removes entries whose
            // channel is no longer playing.
            UpdateVoiceChannelUseage();
        }

        /// <summary>
        /// 指定VoiceChannel停止
        /// </summary>
        public void StopVoice( int channel )
        {
            voiceMixer.GetChannel( channel ).Stop();

            UpdateVoiceChannelUseage();
        }

        /// <summary>
        /// 全Voice一時停止
        /// </summary>
        public void PauseAllVoice()
        {
            for (int i = 0; i < voiceMixer.ChannelNum; ++i)
            {
                // Channel 3 is left running. ResumeAllVoice still resumes every channel, including
                // this one.
                if (i == NotPauseVoiceChannel)
                    continue;
                voiceMixer.GetChannel( i ).Pause();
            }
        }

        /// <summary>
        /// 全Voice再開
        /// </summary>
        public void ResumeAllVoice()
        {
            for (int i = 0; i < voiceMixer.ChannelNum; ++i)
            {
                voiceMixer.GetChannel( i ).Resume();
            }
        }

        /// <summary>
        /// Voiceが再生中か
        /// </summary>
        public bool IsPlayingVoice()
        {
            for (int i = 0; i < voiceMixer.ChannelNum; ++i)
            {
                if (voiceMixer.GetChannel( i ).IsPlaying())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 指定ボイスチャンネルが再生中か
        /// </summary>
        public bool IsPlayingVoice( int channel )
        {
            return voiceMixer.GetChannel( channel ).IsPlaying();
        }

        /// <summary>
        /// IDから使用中のVoiceChannelを探す
        /// </summary>
        private int FindUsingVoiceChannelFromCharacterID( int characterId )
        {
            // Negative IDs never match, but 0 can match a stored entry.
            if (characterId < 0) return -1;

            // Returns the channel of the first matching entry.
            for (int i = 0; i < voiceChannelUsageList.Count; ++i)
            {
                var itr = voiceChannelUsageList[i];
                if (itr.ID == characterId)
                {
                    return itr.Channel;
                }
            }

            return -1;
        }

        /// <summary>
        /// 未使用のVoiceChannel探索
        /// </summary>
        private int FindUnusedVoiceChannel()
        {
            // Returns the lowest idle index. For example, if channel 0 is playing and channel 1 is
            // idle, the result is 1.
            for (int i = 0; i < voiceMixer.ChannelNum; ++i)
            {
                if (!voiceMixer.GetChannel(i).IsPlaying())
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Removes entries whose channel has stopped playing, so the lookups that follow see only
        /// channels still in use.
        /// </summary>
        private void UpdateVoiceChannelUseage()
        {
            for (int i = 0; i < voiceChannelUsageList.Count; ++i)
            {
                var itr = voiceChannelUsageList[i];
                if (!voiceMixer.GetChannel( itr.Channel ).IsPlaying())
                {
                    voiceChannelUsageList.RemoveAt( i );
                }
            }
        }

        private void RegisterVoiceChannelUsage( int characterId, int channel )
        {
            // If another character holds this channel, its entry is removed before the new pair is
            // added. If the same pair is already there, nothing changes.
            for (int i = 0; i < voiceChannelUsageList.Count; ++i)
            {
                var itr = voiceChannelUsageList[i];
                if (itr.Channel == channel)
                {
                    if (itr.ID == characterId)
                    {
                        return;
                    }
                    else
                    {
                        voiceChannelUsageList.RemoveAt( i );
                        break;
                    }
                }
            }

            voiceChannelUsageList.Add( new ChannelUsageData( characterId, channel ) );
        }

        /// <summary>
        /// Trace with an empty list apart from the placeholder. rid 10 gets channel 1 and rid 20
        /// gets channel 2, and rid 10 asked for again returns 1. Entries are never cleared, so a
        /// rid keeps its channel.
        /// </summary>
        private int GetApplytoRIDUseSEChannelIndex(int rid)
        {
			// 既に再生しているかここでチェック
            for(int i = 1; i < seMixer.ChannelNum; ++i)
            {
                if ( seChannelUsageList.Count <= i )
                {
                    seChannelUsageList.Add( rid );
                    return i;
                } 
                else
                {
                    if (seChannelUsageList[i] == rid)
                    {
                        return i;
                    }
                }
            }

            // 空きチャンネルがなければ1chめを使う
            seChannelUsageList[ 1 ] = rid;
            return 1;
        }

        /// <summary>
        /// 指定ボイスチャンネルの音量取得
        /// </summary>
        public float GetPlayingVoiceVolume( int channnel)
        {
            return voiceMixer.GetChannel(channnel).GetVolume();
        }
    }
}
