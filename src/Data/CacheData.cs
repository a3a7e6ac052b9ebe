namespace Project.Data
{
	/// <summary>
	/// セーブしない、ゲームを起動している間のデータ
	/// </summary>
	public sealed class CacheData
	{
		/// <summary>
		/// システムのキャッシュデータ
		/// </summary>
		public SystemCacheData System { get; private set; } = new SystemCacheData();

		/// <summary>
		/// ゲームのキャッシュデータ
		/// </summary>
		public GameCacheData Game { get; private set; } = new GameCacheData();

		/// <summary>
		/// 設定のキャッシュデータ
		/// </summary>
		public ConfigCacheData Config { get; private set; } = new ConfigCacheData();

		/// <summary>
		/// チュートリアルのキャッシュデータ
		/// </summary>
		public TutorialCacheData Tutorial { get; private set; } = new TutorialCacheData();

		/// <summary>
		/// ローカルのキャッシュデータ
		/// </summary>
		public LocalCacheData Local { get; private set; } = new LocalCacheData();

		/// <summary>
		/// セーブデータの適用
		/// </summary>
		/// <param name="saveData">セーブデータ</param>
		public void ApplySaveData( SaveData saveData )
		{
			// Local is never filled here; it only lives for the session.
			System.ApplySaveData( saveData.system );
			Game.ApplySaveData( saveData.game );
			Config.ApplySaveData( saveData.config );
			Tutorial.ApplySaveData( saveData.tutorial );
		}
	}
}
