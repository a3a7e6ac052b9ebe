/*
 * Serializable in-progress run: scalar progress fields plus strategy deck, battle deck and result
 * sections; ApplyCacheData copies the scalars, then hands each section its matching part of the
 * cache.
 */
using Project.Define;

namespace Project.Data
{
	[System.Serializable]
	public sealed class GameSaveData
	{
		// プレイヤーの使用キャラクタID.
		public int characterId			= 0;

		// 手持ち金.
		public int money				= 0;

		// 現在の進行章数.
		public int chapter				= 1;

		// 現在の進行フェイズ数.
		public int phase				= 1;

		// 現在のイベント回数.
		public int eventCount			= 0;

		// 何から再開するか.
		public int continuePoint		= 0;

		// 戦略デッキデータ.
		public StrategyDeckSaveData strategyDeck;

		// 戦闘デッキデータ.
		public BattleDeckSaveData battleDeck;

		// ゲーム結果データ.
		public GameResultSaveData result;

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public GameSaveData()
		{
			strategyDeck = new StrategyDeckSaveData();
			battleDeck = new BattleDeckSaveData();

			result = new GameResultSaveData();
		}

		public void ApplyCacheData(GameCacheData cache)
		{
			characterId			= cache.CharacterID;
			money				= cache.Money;
			chapter				= cache.Chapter;
			phase				= cache.Phase;
			eventCount			= cache.EventCount;
			// The continue point is stored through an int cast, so code reading it back must cast
			// it the other way.
			continuePoint		= (int)cache.ContinuePoint;

			// The sections were built in the constructor, so they are only refilled here and never
			// replaced.
			strategyDeck.ApplyCacheData(cache.StrategyDeck);
			battleDeck.ApplyCacheData(cache.BattleDeck);

			result.ApplyCacheData(cache.Result);
		}
	}
}
