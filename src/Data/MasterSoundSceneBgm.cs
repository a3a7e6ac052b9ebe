// =====================================================
// ★AUTO GENERATOR: MasterDataGenerator.cs
// =====================================================

namespace Project.Data
{
	/// <summary>
	/// シーン毎のBGM-IDのマスターデータ作成クラス
	/// </summary>
	public sealed class MasterSoundSceneBgm
	{
		/// <summary>
		/// データをロードする
		/// </summary>
		public void Load()
		{
			Framework.Db db = new Framework.Db("Db/db_mst_sound_scene_bgm");
			for( int i = 0; i < db.Count; i++ )
			{
				// Only column 0 is kept. Its position in bgmRidList is its row index, so the row
				// order in the table defines the mapping.
				bgmRidList.Add(db.GetInt(i, 0));
			}
			db.Release();
		}
		
		/// <summary>
		/// シーン毎のBGM-ID取得
		/// </summary>
		/// <param name="id">シーンID</param>
		public int Get(Project.Db.MasterSoundSceneBgmConst.ROW id)
		{
			// The enum value cast to int is used as the list index. A ROW value of 2 returns the
			// third row's value; a value at or beyond the row count throws
			// ArgumentOutOfRangeException.
			return bgmRidList[(int)id];
		}
		
		private System.Collections.Generic.List<int> bgmRidList = new System.Collections.Generic.List<int>();
	}
}
