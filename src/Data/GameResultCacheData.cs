using Project.Define;

namespace Project.Data
{
	/// <summary>
	/// ゲーム結果のキャッシュデータ
	/// </summary>
	public sealed class GameResultCacheData
	{
		/// <summary>
		/// ノーマルバトル勝利数の取得
		/// </summary>
		public int NormalBattleWinCount { get; private set; }

		/// <summary>
		/// エリートバトル勝利数の取得
		/// </summary>
		public int EliteBattleWinCount { get; private set; }

		/// <summary>
		/// ボスバトル勝利数の取得
		/// </summary>
		public int BossBattleWinCount { get; private set; }

		/// <summary>
		/// 累計獲得金貨数の取得
		/// </summary>
		public int TotalObtainMoney { get; private set; }

		/// <summary>
		/// カード獲得チャンス回数
		/// </summary>
		public int CardObtainChanceCount { get; private set; }

		/// <summary>
		/// コンティニュー回数の取得
		/// </summary>
		public int ContinueCount { get; private set; }

		/// <summary>
		/// お仕置き進行度の取得
		/// </summary>
		public int[] PunishmentProgoressStep { get; private set; } = new int[GameConfig.ChapterMax];

		/// <summary>
		/// リセット処理
		/// </summary>
		public void Reset()
		{
			// The array is sized ChapterMax and is zeroed in place, never reallocated.
			for( int i = 0; i < PunishmentProgoressStep.Length; ++i )
			{
				PunishmentProgoressStep[i] = 0;
			}
			NormalBattleWinCount = 0;
			EliteBattleWinCount = 0;
			BossBattleWinCount = 0;
			TotalObtainMoney = 0;
			CardObtainChanceCount = 0;
			ContinueCount = 0;
		}

		/// <summary>
		/// セーブデータの適用
		/// </summary>
		/// <param name="saveData">セーブデータ</param>
		public void ApplySaveData( GameResultSaveData saveData )
		{
			for( int i = 0; i < PunishmentProgoressStep.Length; ++i)
			{
				// The save array must hold at least ChapterMax entries, or indexing fails.
				PunishmentProgoressStep[i]	= saveData.punishmentProgressStep[i];
			}

			NormalBattleWinCount			= saveData.normalBattleWinCount;
			EliteBattleWinCount				= saveData.eliteBattleWinCount;
			BossBattleWinCount				= saveData.bossBattleWinCount;
			TotalObtainMoney				= saveData.totalObtainMoney;
			CardObtainChanceCount			= saveData.cardObtainChanceCount;
			ContinueCount					= saveData.continueCount;
		}

		/// <summary>
		/// お仕置きの進行度を登録
		/// </summary>
		/// <param name="chapter">チャプター番号</param>
		/// <param name="step">ステップ数</param>
		public void SetPunishmentProgressStep( int chapter, int step )
		{
			// chapter is 1-based, so chapter 1 is stored at index 0. Valid values run from 1 to
			// ChapterMax.
			PunishmentProgoressStep[chapter - 1] = step;
		}

		/// <summary>
		/// ノーマルバトル勝利数の加算
		/// </summary>
		public void AddNormalBattleWinCount()
		{
			NormalBattleWinCount++;
		}

		/// <summary>
		/// エリートバトル勝利数の加算
		/// </summary>
		public void AddEliteBattleWinCount()
		{
			EliteBattleWinCount++;
		}

		/// <summary>
		/// ボスバトル勝利数の加算
		/// </summary>
		public void AddBossBattleWinCount()
		{
			BossBattleWinCount++;
		}

		/// <summary>
		/// 累計獲得金貨の加算
		/// </summary>
		/// <param name="money">獲得した金貨数</param>
		public void AddTotalObtainMoney( int money )
		{
			TotalObtainMoney += money;
		}

		/// <summary>
		/// カードを引き換える回数の増加
		/// </summary>
		public void AddCardObtainChanceCount()
		{
			CardObtainChanceCount++;
		}

		/// <summary>
		/// コンティニュー回数の増加
		/// </summary>
		public void AddContinueCount()
		{
			ContinueCount++;
		}
	}
}
