// =====================================================
// ★AUTO GENERATOR: MasterDataGenerator.cs
// =====================================================

namespace Project.Data
{
	/// <summary>
	/// SE-IDのマスターデータ作成クラス
	/// </summary>
	public class MasterSoundSe
	{
		/// <summary>
		/// データをロードする
		/// </summary>
		public void Load()
		{
			Framework.Db db = new Framework.Db("Db/db_mst_sound_se");
			for( int i = 0; i < db.Count; i++ )
			{
				// Only column 0 is kept, and its index in seRidList matches its row number in the
				// table.
				seRidList.Add(db.GetInt(i, 0));
			}
			db.Release();
		}
		
		/// <summary>
		/// SE-ID取得
		/// </summary>
		/// <param name="id">SE-ID</param>
		public int Get(Project.Db.MasterSoundSeConst.ROW id)
		{
			// The enum's integer value indexes the list directly. For example, 0 reads the first
			// row, and an out-of-range value throws ArgumentOutOfRangeException.
			return seRidList[(int)id];
		}
		
		private System.Collections.Generic.List<int> seRidList = new System.Collections.Generic.List<int>();
	}
}
