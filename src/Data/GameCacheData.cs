using Project.Common;
using Project.Define;

namespace Project.Data
{
	/// <summary>
	/// ゲームのキャッシュデータ
	/// </summary>
	public sealed class GameCacheData
	{
		/// <summary>
		/// コンテニューポイントの種類
		/// </summary>
		public enum ContinuePointType
		{
			None,				// なし
			ChapterStart,		// チャプタースタート
			BossBattleAfter,	// ボスバトル後
			PunishmentAfter,	// お仕置き後
		}

		/// <summary>
		/// キャラクターIDの取得
		/// </summary>
		public int CharacterID { get; private set; }

		/// <summary>
		/// 金貨の取得
		/// </summary>
		public int Money { get; private set; }

		/// <summary>
		/// チャプター番号の取得
		/// </summary>
		public int Chapter { get; private set; }

		/// <summary>
		/// フェーズ番号の取得
		/// </summary>
		public int Phase { get; private set; }

		/// <summary>
		/// イベント実行回数の取得
		/// </summary>
		public int EventCount { get; private set; }

		/// <summary>
		/// コンテニューポイント取得
		/// </summary>
		public ContinuePointType ContinuePoint { get; private set; }

		/// <summary>
		/// 戦略デッキのキャッシュデータ
		/// </summary>
		public StrategyDeckCacheData StrategyDeck { get; private set; } = new StrategyDeckCacheData();

		/// <summary>
		/// ユニットデッキのキャッシュデータ
		/// </summary>
		public BattleDeckCacheData BattleDeck { get; private set; } = new BattleDeckCacheData();

		/// <summary>
		/// ゲーム結果のキャッシュデータ
		/// </summary>
		public GameResultCacheData Result { get; private set; } = new GameResultCacheData();

		/// <summary>
		/// セーブデータの適用
		/// </summary>
		/// <param name="saveData">セーブデータ</param>
		public void ApplySaveData( GameSaveData saveData )
		{
			CharacterID		= saveData.characterId;
			Money			= saveData.money;
			Chapter			= saveData.chapter;
			Phase			= saveData.phase;
			EventCount		= saveData.eventCount;
			// The raw integer is cast without validation.
			ContinuePoint	= (ContinuePointType)saveData.continuePoint;

			// 戦略デッキのキャッシュデータ
			StrategyDeck.ApplySaveData( saveData.strategyDeck );

			// ユニットデッキのキャッシュデータ
			BattleDeck.ApplySaveData( saveData.battleDeck );

			// ゲーム結果のキャッシュデータ
			Result.ApplySaveData( saveData.result );
		}

		/// <summary>
		/// はじめからをセーブするときのコール
		/// </summary>
		public void SetupStartData( int characterId )
		{
			// Reset runs first so that no state from a previous run stays in the decks or results.
			Reset();

			CharacterID = characterId;
			Chapter = 1;
			Phase = 1;

			// 初期資金を取得
			MasterCharacter.Data characterData = DataManager.I.MasterCharacter.Get( characterId );
			Money = characterData.Money;

			// デッキ情報を取得
			foreach( MasterDeck.Data data in DataManager.I.MasterDeck.Get( characterId ) )
			{
				// Starting units take the player's rank as their level.
				AddUnit( data.UnitID, DataManager.I.Cache.System.PlayerRank );
			}
		}

		/// <summary>
		/// リセット処理
		/// </summary>
		public void Reset()
		{
			// ContinuePoint is cleared by Reset as well.
			ContinuePoint = ContinuePointType.None;
			CharacterID = 0;
			Money = 0;
			Chapter = 0;
			Phase = 0;
			EventCount = 0;
			StrategyDeck.Reset();
			BattleDeck.Reset();
			Result.Reset();
		}

		/// <summary>
		/// スタートプレイ時のキャラクターID設定
		/// </summary>
		/// <param name="id">キャラクターID</param>
		public void SetCharacterID( int id )
		{
			CharacterID = id;
		}

		/// <summary>
		/// 金貨の加算
		/// </summary>
		/// <param name="money">加算する金貨</param>
		public void AddMoney( int money )
		{
			// Only the amount actually gained after clamping is added to the total. For example,
			// with 90 held, a cap of 100 and 30 added, only 10 is counted.
			int moneyBefore = Money;
			Money = UnityEngine.Mathf.Clamp( Money + money, 0, GameConfig.MoneyMax );
			Result.AddTotalObtainMoney( Money - moneyBefore );
		}

		/// <summary>
		/// 金貨の減算
		/// </summary>
		/// <param name="money">減算する金貨</param>
		public void SubMoney( int money )
		{
			// Spending more than is held leaves 0. It does not reduce the obtained total.
			Money = UnityEngine.Mathf.Clamp( Money - money, 0, GameConfig.MoneyMax );
		}

		/// <summary>
		/// チャプター番号の加算
		/// </summary>
		public void AddChapter()
		{
			Chapter++;
		}

		/// <summary>
		/// チャプター番号のリセット
		/// </summary>
		public void ResetChapter()
		{
			Chapter = 1;
		}

		/// <summary>
		/// チャプター番号のセット
		/// </summary>
		public void SetChapter( int chapter )
		{
			Chapter = chapter;
		}

		/// <summary>
		/// フェーズ番号の加算
		/// </summary>
		public void AddPhase()
		{
			Phase++;
		}

		/// <summary>
		/// フェーズ番号のリセット
		/// </summary>
		public void ResetPhase()
		{
			Phase = 1;
		}

		/// <summary>
		/// フェーズ番号のセット
		/// </summary>
		public void SetPhase( int phase )
		{
			Phase = phase;
		}

		/// <summary>
		/// イベントカウントの加算
		/// </summary>
		public void AddEventCount()
		{
			// Stops at GameConfig.EventCountMax.
			EventCount = UnityEngine.Mathf.Clamp( EventCount + 1, 0, GameConfig.EventCountMax );
		}

		/// <summary>
		/// ユニットの加算
		/// </summary>
		/// <param name="unitId">ユニットID</param>
		/// <param name="level">レベル</param>
		public void AddUnit( int unitId, int level )
		{
			BattleDeck.AddUnit( unitId, level );
		}

		/// <summary>
		/// コンテニューポイントをセットする
		/// </summary>
		/// <param name="point">コンテニューポイント</param>
		public void SetContinuePoint( ContinuePointType point )
		{
			ContinuePoint = point;
		}
	}
}
