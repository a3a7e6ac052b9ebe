using System.Collections.Generic;
using Project.Define;

namespace Project.Data
{
	/// <summary>
	/// キャラクターステータスのキャッシュデータ
	/// </summary>
	public sealed class CharacterStatusCacheData
	{
		/// <summary>
		/// キャラクターIDの取得
		/// </summary>
		public int CharacterID { get; private set; }

		/// <summary>
		/// レベルの取得
		/// </summary>
		public int Level { get { return LevelUpFlagList.Count + 1; } }

		/// <summary>
		/// ゲームクリアフラグの取得
		/// </summary>
		public bool IsGameClear { get; private set; }

		/// <summary>
		/// クリアランクの取得
		/// </summary>
		public GameConfig.ClearRank ClearRank { get; private set; }

		/// <summary>
		/// レベルアップフラグリストの取得
		/// </summary>
		public List<int> LevelUpFlagList { get; private set; } = new List<int>();

		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="characterId">キャラクターID</param>
		public CharacterStatusCacheData( int characterId )
		{
			// The ID is fixed at construction and never changed by save data.
			CharacterID = characterId;
		}

		/// <summary>
		/// セーブデータの適用
		/// </summary>
		/// <param name="saveData">セーブデータ</param>
		public void ApplySaveData( CharacterStatusSaveData saveData )
		{
			IsGameClear = saveData.isGameClear;
			// The raw integer is cast without a range check.
			ClearRank = (GameConfig.ClearRank)saveData.clearRank;

			// Flags are cleared first, so applying twice does not duplicate them. Values of 0 or
			// less are skipped, not treated as a terminator.
			ResetLevelUpFlag();
			for(int i = 0; i < saveData.levelUpFlag.Length; ++i )
			{
				if( saveData.levelUpFlag[i] > 0 )
				{
					LevelUpFlagList.Add( saveData.levelUpFlag[i] );
				}
			}
		}

		/// <summary>
		/// レベルアップフラグを加算する
		/// </summary>
		/// <param name="flag">フラグ</param>
		public void AddLevelUpFlag( int flag )
		{
			// Flags are kept unique, so Level rises by one per distinct flag. For example, 3
			// distinct flags give Level 4.
			if( ExistsLevelUpFlag( flag ) ) return;

			LevelUpFlagList.Add( flag );
		}

		/// <summary>
		/// レベルアップフラグをリセットする
		/// </summary>
		public void ResetLevelUpFlag()
		{
			LevelUpFlagList.Clear();
		}

		/// <summary>
		/// レベルアップフラグが存在するか
		/// </summary>
		/// <param name="flag">フラグ</param>
		public bool ExistsLevelUpFlag( int flag )
		{
			return LevelUpFlagList.Contains( flag );
		}

		/// <summary>
		/// ゲームクリアフラグをセットする
		/// </summary>
		/// <param name="isGameClear">ゲームクリアフラグ</param>
		public void SetGameClear( bool isGameClear )
		{
			IsGameClear = isGameClear;
		}

		/// <summary>
		/// クリアランクをセットする
		/// </summary>
		/// <param name="clearRank">クリアランク</param>
		public void SetClearRank( GameConfig.ClearRank clearRank )
		{
			ClearRank = clearRank;
		}
	}
}
