/*
 * Keeps four in-memory lists of integer IDs: read ADV scenes, viewed stills, played punishment
 * voices and played BGMs. ApplySaveData rebuilds all four lists from the save arrays. The record
 * methods add an ID only when it is not yet present and log the first add. IsUnlockedAlbum
 * combines these lists with master album rows and per-character clear status to decide whether an
 * album entry is unlocked. ReadAdv also passes every call on to the achievement manager whenever
 * an instance exists.
 */
using System.Collections.Generic;
using Project.Common;

namespace Project.Data
{
	/// <summary>
	/// エクストラのキャッシュデータ
	/// </summary>
	public sealed class ExtraCacheData
	{
		/// <summary>
		/// 読んだADVリストの取得
		/// </summary>
		public List<int> ReadAdvList { get; private set; } = new List<int>();

		/// <summary>
		/// 閲覧したスチルリストの取得
		/// </summary>
		public List<int> LookedStillList { get; private set; } = new List<int>();

		/// <summary>
		/// 再生したお仕置きボイスリストの取得
		/// </summary>
		public List<int> PlayedPunishmentVoiceList { get; private set; } = new List<int>();

		/// <summary>
		/// プレイしたBGMリストの取得
		/// </summary>
		public List<int> PlayedBgmList { get; private set; } = new List<int>();

		/// <summary>
		/// セーブデータの適用
		/// </summary>
		/// <param name="saveData">セーブデータ</param>
		public void ApplySaveData( ExtraSaveData saveData )
		{
			// Clearing first makes a repeated apply replace the list rather than append to it.
			ReadAdvList.Clear();
			for( int i = 0; i < saveData.readAdvList.Length; ++i )
			{
				int adv = saveData.readAdvList[i];
				// The save array is read as zero-terminated: the first entry of zero or less ends
				// the list and later entries are dropped, e.g. [5, 8, 0, 3] loads as [5, 8].
				if( adv <= 0 ) break;
				ReadAdvList.Add( adv );
			}
			LookedStillList.Clear();
			// The same zero-terminated read is repeated for each of the other three lists.
			for (int i = 0; i < saveData.lookedStillList.Length; ++i)
			{
				int still = saveData.lookedStillList[i];
				if (still <= 0) break;
				LookedStillList.Add( still );
			}
			PlayedPunishmentVoiceList.Clear();
			for (int i = 0; i < saveData.playedPunishmentVoiceList.Length; ++i)
			{
				int voice = saveData.playedPunishmentVoiceList[i];
				if (voice <= 0) break;
				PlayedPunishmentVoiceList.Add( voice );
			}
			PlayedBgmList.Clear();
			for (int i = 0; i < saveData.playedBgmList.Length; ++i)
			{
				int bgm = saveData.playedBgmList[i];
				if (bgm <= 0) break;
				PlayedBgmList.Add( bgm );
			}
		}

		/// <summary>
		/// ADVを読む
		/// </summary>
		/// <param name="id">ID</param>
		public void ReadAdv( int id )
		{
			// Only the first read of an ID is logged and stored, so repeated calls leave the list
			// unchanged.
			if( !IsReadAdv( id ) )
			{
				UnityEngine.Debug.Log( "ADV既読：" + id );
				ReadAdvList.Add( id );
			}
			// The achievement check runs even when the ADV was already read, and is skipped when
			// no manager instance exists.
			if( AchievementManager.I != null )
			{
				AchievementManager.I.CheckReadStory( id );
			}
		}

		/// <summary>
		/// ADVを読んでいるか
		/// </summary>
		/// <param name="id">ID</param>
		/// <returns>読んでいるか</returns>
		public bool IsReadAdv( int id )
		{
			return ReadAdvList.Contains( id );
		}

		/// <summary>
		/// スチルを閲覧する
		/// </summary>
		/// <param name="id">ID</param>
		public void LookedStill( int id )
		{
			if (LookedStillList.Contains(id)) return;
			UnityEngine.Debug.Log("スチル閲覧：" + id);
			LookedStillList.Add( id );
		}

		/// <summary>
		/// お仕置きボイスを再生する
		/// </summary>
		/// <param name="voiceId">CVID</param>
		public void PlayedPunishmentVoice( int voiceId )
		{
			if( PlayedPunishmentVoiceList.Contains( voiceId ) ) return;
			UnityEngine.Debug.Log("お仕置きボイス再生：" + voiceId);
			PlayedPunishmentVoiceList.Add( voiceId );
		}

		/// <summary>
		/// リソースIDからBGMを再生済みにする
		/// </summary>
		/// <param name="rid">リソースID</param>
		public void PlayedBgmFromRid( int rid )
		{
			// The list stores the master row's ID, not the RID passed in. An RID with no matching
			// master row is ignored.
			MasterSoundBgm.Data data = DataManager.I.MasterSoundBgm.GetFromRID( rid );
			if( data == null ) return;
			if (IsPlayedBgm( data.ID )) return;
			PlayedBgmList.Add( data.ID );
			UnityEngine.Debug.Log("BGM再生：" + data.ID);
		}

		/// <summary>
		/// BGM番号から再生しているかどうか
		/// </summary>
		/// <param name="bgmId">BGM番号</param>
		/// <returns>再生してるか</returns>
		public bool IsPlayedBgm( int bgmId )
		{
			return PlayedBgmList.Contains( bgmId );
		}

		/// <summary>
		/// アルバムにてキャラクターがアンロックされているかどうか
		/// </summary>
		/// <param name="id">アルバムID</param>
		/// <returns>アンロック済みかどうか</returns>
		public bool IsUnlockedAlbum( int id )
		{
			MasterExtraAlbum.Data data = DataManager.I.MasterExtraAlbum.Get( id );

			// グローバルフラグでアンロックされていたら無条件で
			if( data.IsUnlocked ) return true;

			// Each album type is checked against its own progress data. A type not named in this
			// switch falls through to false unless the global unlock flag above was set.
			switch( data.AlbumType )
			{
			case MasterExtraAlbum.AlbumType.AdvStill:
				// スチルの閲覧済みUQIDリストを見る
				if( LookedStillList.Contains( data.StillID ) ) return true;
				break;
			// An animation still unlocks when any punishment-still row of the same character has
			// its voice in the played list. This album row's own PunishmentVoiceID is not
			// consulted.
			case MasterExtraAlbum.AlbumType.AnimationStill:
				// キャラ回想スチルはお仕置きボイスでアンロックしたスチルを見てたらOK
				foreach( MasterExtraAlbum.Data voiceData in DataManager.I.MasterExtraAlbum.GetFromCharacterID( data.CharacterID ) )
				{
					if( voiceData.AlbumType != MasterExtraAlbum.AlbumType.PunishmentStill ) continue;
					if( !PlayedPunishmentVoiceList.Contains( voiceData.PunishmentVoiceID ) ) continue;
					return true;
				}
				break;
			case MasterExtraAlbum.AlbumType.PunishmentStill:
				// お仕置きスチルは閲覧済みお仕置きIDリストを見る
				if( PlayedPunishmentVoiceList.Contains( data.PunishmentVoiceID ) ) return true;
				break;
			// These five types share one rule: unlocked once that character's status cache reports
			// game clear.
			case MasterExtraAlbum.AlbumType.AdvPortrait:
			case MasterExtraAlbum.AlbumType.SkillCutin:
			case MasterExtraAlbum.AlbumType.MiddleDamageCutin:
			case MasterExtraAlbum.AlbumType.LargeDamageCutin:
			case MasterExtraAlbum.AlbumType.CastleUnit:
				// ゲームクリア済みかを見る
				if( DataManager.I.Cache.System.GetCharacterStatusCacheData( data.CharacterID ).IsGameClear ) return true;
				break;
			}
			return false;
		}
	}
}
