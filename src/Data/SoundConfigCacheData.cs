using System.Collections.Generic;
using Framework;
using Project.Common;

namespace Project.Data
{
	/// <summary>
	/// サウンドのコンフィグのキャッシュデータ
	/// </summary>
	public sealed class SoundConfigCacheData
	{
		/// <summary>
		/// Volumes are on a 0 to 100 scale, so the rate is volume / 100. For example, 80 gives 0.8.
		/// </summary>
		private const int VolumeMax		= 100;

		/// <summary>
		/// マスターボリューム
		/// </summary>
		public int	MasterVolume	{ get; private set; }

		/// <summary>
		/// ミュージックボリューム
		/// </summary>
		public int	BgmVolume		{ get; private set; }

		/// <summary>
		/// 効果音ボリューム
		/// </summary>
		public int	SeVolume		{ get; private set; }

		/// <summary>
		/// ボイスボリューム
		/// </summary>
		public int	VoiceVolume		{ get; private set; }

		/// <summary>
		/// キャラごとのボイスリストの取得
		/// </summary>
		public List<SoundConfigCharaVoiceCacheData> CharaVoiceList { get; private set; }

		/// <summary>
		/// マスターボリュームの割合
		/// </summary>
		public float MasterVolumeRate	{ get { return MasterVolume / (float)VolumeMax; } }
		
		/// <summary>
		/// ミュージックボリュームの割合
		/// </summary>
		public float BgmVolumeRate		{ get { return BgmVolume / (float)VolumeMax; } }
		
		/// <summary>
		/// 効果音ボリュームの割合
		/// </summary>
		public float SeVolumeRate		{ get { return SeVolume / (float)VolumeMax; } }

		/// <summary>
		/// ボイスボリュームの割合
		/// </summary>
		public float VoiceVolumeRate { get { return VoiceVolume / (float)VolumeMax; } }

		/// <summary>
		/// セーブデータの適用
		/// </summary>
		/// <param name="saveData">セーブデータ</param>
		public void ApplySaveData( SoundConfigSaveData saveData )
		{
			MasterVolume	= saveData.masterVolume;
			BgmVolume		= saveData.bgmVolume;
			SeVolume		= saveData.seVolume;
			VoiceVolume		= saveData.voiceVolume;
			// The list is built only on first use, one entry per master character. Entries are
			// matched to save slots by index, so the save must not hold more entries than there
			// are characters.
			InitCharaVoiceList();
			for (int i = 0; i < saveData.charaVoice.Length; ++i)
			{
				CharaVoiceList[i].ApplySaveData( saveData.charaVoice[i] );
			}
		}
		
		/// <summary>
		/// マスターボリュームのセット
		/// </summary>
		/// <param name="volume">マスターボリューム</param>
		public void SetMasterVolume( int volume )
		{
			MasterVolume = volume;
		}
		
		/// <summary>
		/// ミュージックボリュームのセット
		/// </summary>
		/// <param name="volume">ミュージックボリューム</param>
		public void SetBgmVolume( int volume )
		{
			BgmVolume = volume;
		}
		
		/// <summary>
		/// 効果音ボリュームのセット
		/// </summary>
		/// <param name="volume">効果音ボリューム</param>
		public void SetSeVolume( int volume )
		{
			SeVolume = volume;
		}

		/// <summary>
		/// ボイスボリュームのセット
		/// </summary>
		/// <param name="volume">ボイスボリューム</param>
		public void SetVoiceVolume( int volume )
		{
			VoiceVolume = volume;
		}

		/// <summary>
		/// キャラのボイスリストの取得
		/// </summary>
		/// <param name="id">キャラID</param>
		/// <returns>キャラのボイスリスト</returns>
		public SoundConfigCharaVoiceCacheData GetCharaVoiceCacheData(int id)
		{
			// Returns null when no entry has that character ID, including before save data has
			// been applied.
			if (CharaVoiceList == null) return null;
			return CharaVoiceList.Find(x => x.CharacterID == id);
		}

		private void InitCharaVoiceList()
		{
			if (CharaVoiceList != null) return;
			CharaVoiceList = new List<SoundConfigCharaVoiceCacheData>();
			foreach( MasterCharacter.Data data in DataManager.I.MasterCharacter.GetAll() )
			{
				CharaVoiceList.Add( new SoundConfigCharaVoiceCacheData( data.ID ) );
			}
		}
	}
}
