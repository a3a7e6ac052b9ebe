// =====================================================
// ★AUTO GENERATOR: MasterDataGenerator.cs
// =====================================================

namespace Project.Data
{
	/// <summary>
	/// BGMのマスターデータ作成クラス
	/// </summary>
	public sealed class MasterSoundBgm
	{
		/// <summary>
		/// データをロードする
		/// </summary>
		public void Load()
		{
			Framework.Db db = new Framework.Db("Db/db_mst_sound_bgm");
			for( int i = 0; i < db.Count; i++ )
			{
				// Column 0 is the BGM id and column 1 its resource id.
				Data data = new Data(db.GetInt(i, 0),db.GetInt(i, 1));
				dataList.Add(data);
			}
			db.Release();
		}
		
		/// <summary>
		/// BGMデータ取得
		/// </summary>
		/// <param name="id">BGMのid</param>
		public Data Get(int id)
		{
			// Linear search by ID that returns the first match, or null.
			return dataList.Find(x => x.ID == id);
		}
		
		/// <summary>
		/// BGMデータ取得
		/// </summary>
		/// <param name="rid">BGMのrid</param>
		public Data GetFromRID(int rid)
		{
			// Searches on RID instead of ID. If several rows share a RID, the first one loaded
			// wins, and a RID with no row gives null.
			return dataList.Find(x => x.RID == rid);
		}
		
		/// <summary>
		/// Both Get and GetFromRID scan this one list, so its order decides which entry wins when
		/// values repeat.
		/// </summary>
		private System.Collections.Generic.List<Data> dataList = new System.Collections.Generic.List<Data>();

	
		//================================================================================
		// BGMのデータ
		//================================================================================
		public sealed class Data
		{
			//! BGMuid
			public int ID { get; private set; }
			
			//! リソースID
			public int RID { get; private set; }
						

			public Data( int id , int rid )
			{
				ID = id ;
				RID = rid ;
			}
		}
	}
}
