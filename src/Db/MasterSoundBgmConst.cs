namespace Project.Db
{
	/// <summary>
	/// コマンド：マスターデータ取得/サウンド/BGM
	/// </summary>
	public sealed class MasterSoundBgmConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// ID is implicitly 0, so RID = 1 matches what the default order would give.
			/// </summary>
			ID,
			RID = 1,
		}
	}
}
