namespace Project.Data
{
	/// <summary>
	/// コンフィグのキャッシュデータ
	/// </summary>
	public sealed class ConfigCacheData
	{
		/// <summary>
		/// システムの取得
		/// </summary>
		public SystemConfigCacheData System { get; private set; } = new SystemConfigCacheData();

		/// <summary>
		/// サウンドの取得
		/// </summary>
		public SoundConfigCacheData Sound { get; private set; } = new SoundConfigCacheData();

		/// <summary>
		/// セーブデータの適用
		/// </summary>
		/// <param name="saveData">セーブデータ</param>
		public void ApplySaveData( ConfigSaveData saveData )
		{
			// System is applied before Sound.
			System.ApplySaveData( saveData.system );
			Sound.ApplySaveData( saveData.sound );
		}
	}
}
