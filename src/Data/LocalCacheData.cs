using System.Collections.Generic;

namespace Project.Data
{
	/// <summary>
	/// ローカルのキャッシュデータ
	/// </summary>
	public sealed class LocalCacheData
	{
		/// <summary>
		/// エクストラモードの種類
		/// </summary>
		public enum ExtraPlayMode
		{
			None = 0,       // 特になし
			ExtraStory,     // ストーリー
			ExtraAlbum,     // アルバム
		}

		/// <summary>
		/// 冒険ID
		/// </summary>
		public int AdventureID { get; private set; }

		/// <summary>
		/// バトルID
		/// </summary>
		public int BattleID { get; private set; }

		/// <summary>
		/// お仕置きID
		/// </summary>
		public int PunishmentID { get; private set; }

		/// <summary>
		/// 報酬IDリスト
		/// </summary>
		public List<int> RewardIDList { get; private set; } = new List<int>();

		/// <summary>
		/// 報酬取得ユニットIDリスト
		/// </summary>
		public List<int> RewardUnitIDList { get; private set; }

		/// <summary>
		/// ゲームオーバーしたかどうかフラグ
		/// </summary>
		public bool IsGameOver { get; private set; }

		/// <summary>
		/// エクストラモード中
		/// </summary>
		public bool IsPlayingExtra { get { return ExtraMode != ExtraPlayMode.None; } }

		/// <summary>
		/// お仕置きすりすりのみボタンを押したのかどうか
		/// </summary>
		public bool IsPunishmentFreeTouchOnly { get; private set; }

		/// <summary>
		/// プライズへの鍵番号
		/// </summary>
		public int ExtraCommonID { get; private set; }

		/// <summary>
		/// エクストラモードから入ったお姫様ID
		/// </summary>
		public int ExtraCharacterID { get; private set; }

		/// <summary>
		/// エクストラ中のシーンページID
		/// </summary>
		public int ExtraScenePageID { get; private set; }

		/// <summary>
		/// エクストラモードの種類取得
		/// </summary>
		public ExtraPlayMode ExtraMode { get; private set; }

		/// <summary>
		/// テストプレイ中かどうか
		/// </summary>
		public bool IsTest { get; private set; }

		/// <summary>
		/// リセット処理
		/// </summary>
		public void Reset()
		{
			AdventureID		= 0;
			BattleID		= 0;
			PunishmentID	= 0;
			RewardIDList.Clear();
			// After a reset this list is null, not empty, so callers must check for null.
			// ExtraCommonID, ExtraCharacterID and IsPunishmentFreeTouchOnly are not reset here.
			RewardUnitIDList = null;
			IsGameOver		= false;
			ExtraMode		= ExtraPlayMode.None;
			// -1 means no scene page is set.
			ExtraScenePageID = -1;
		}

		/// <summary>
		/// 戦闘IDのセット
		/// </summary>
		/// <param name="id"></param>
		public void SetBattleID( int id )
		{
			BattleID = id;
		}

		/// <summary>
		/// お仕置きIDのセット
		/// </summary>
		/// <param name="id"></param>
		public void SetPunishmentID( int id )
		{
			PunishmentID = id;
			// A normal punishment leaves extra mode and clears the free-touch-only flag.
			ExtraMode = ExtraPlayMode.None;
			IsPunishmentFreeTouchOnly = false;
		}

		/// <summary>
		/// お仕置きIDのセット(プライズから)
		/// </summary>
		/// <param name="mode">エクストラモードの種類</param>
		/// <param name="commonId">キーのID</param>
		/// <param name="punishmentId">お仕置きID</param>
		/// <param name="charaId">キャラID</param>
		/// <param name="isFreeTouchOnly">フリータッチ一回のみかどうか</param>
		/// <param name="isExtraStory">エクストラストーリーを見るかどうか</param>
		public void SetExtraPunishment( ExtraPlayMode mode, int commonId, int punishmentId, int charaId, bool isFreeTouchOnly, bool isExtraStory )
		{
			// isExtraStory is not stored.
			ExtraMode = mode;
			ExtraCommonID = commonId;
			PunishmentID = punishmentId;
			ExtraCharacterID = charaId;
			IsPunishmentFreeTouchOnly = isFreeTouchOnly;
		}

		/// <summary>
		/// 冒険IDのセット
		/// </summary>
		/// <param name="id"></param>
		public void SetAdventureID( int id )
		{
			// A normal adventure leaves extra mode, but ExtraCommonID and ExtraCharacterID keep
			// their old values.
			ExtraMode = ExtraPlayMode.None;
			AdventureID = id;
		}

		/// <summary>
		/// 冒険IDのセット(プライズから)
		/// </summary>
		/// <param name="mode">エクストラモードの種類</param>
		/// <param name="commonId">キーのID</param>
		/// <param name="advId">Adv用のID</param>
		/// <param name="charaId">キャラID</param>
		public void SetExtraAdventure( ExtraPlayMode mode, int commonId, int advId, int charaId )
		{
			ExtraMode = mode;
			ExtraCommonID = commonId;
			AdventureID = advId;
			ExtraCharacterID = charaId;
		}

		/// <summary>
		/// 報酬IDのセット
		/// </summary>
		/// <param name="id">カードの報酬ID</param>
		public void AddRewardID( int id )
		{
			RewardIDList.Add( id );
		}

		/// <summary>
		/// 報酬ユニットIDリストのセット
		/// </summary>
		/// <param name="unitList">ユニットIDリスト</param>
		public void SetRewardUnitIDList( List<int> unitList )
		{
			// The caller's list is stored by reference.
			RewardUnitIDList = unitList;
		}

		/// <summary>
		/// 報酬データクリア処理
		/// </summary>
		public void ClearReward()
		{
			RewardIDList.Clear();
			RewardUnitIDList = null;
		}

		/// <summary>
		/// ゲームオーバーしたかどうかのセット
		/// </summary>
		/// <param name="isGameOver">ゲームオーバーしたかどうか</param>
		public void SetGameOver( bool isGameOver )
		{
			IsGameOver = isGameOver;
		}

		/// <summary>
		/// エクストラ中のシーンページIDのセット
		/// </summary>
		/// <param name="id">シーンページID</param>
		public void SetExtraScenePageID( int id )
		{
			ExtraScenePageID = id;
		}

		/// <summary>
		/// エクストラモードのキャッシュクリア
		/// </summary>
		public void ClearExtraCache()
		{
			ExtraMode = ExtraPlayMode.None;
			// ExtraScenePageID and PunishmentID are left unchanged.
			ExtraCommonID = 0;
			ExtraCharacterID = 0;
		}

		/// <summary>
		/// エクストラ中のシーンページIDのリセット
		/// </summary>
		public void ResetExtraScenePageID()
		{
			ExtraScenePageID = -1;
		}

		/// <summary>
		/// テストセット
		/// </summary>
		public void SetTest( bool isTest )
		{
			IsTest = isTest;
		}
	}
}
