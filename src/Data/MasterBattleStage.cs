// =====================================================
// ★AUTO GENERATOR: MasterDataGenerator.cs
// =====================================================

namespace Project.Data
{
	/// <summary>
	/// バトルステージのマスターデータ作成クラス
	/// </summary>
	public sealed class MasterBattleStage
	{
		/// <summary>
		/// データをロードする
		/// </summary>
		public void Load()
		{
			// Opens the stage table. Rows are read by index from 0 to Count-1; column 0 is the
			// stage id and column 1 the level name string.
			Framework.Db db = new Framework.Db("Db/db_mst_battle_stage");
			for( int i = 0; i < db.Count; i++ )
			{
				Data data = new Data(db.GetInt(i, 0),db.GetStr(i, 1));
				dataList.Add(data);
			}
			// Release comes after the loop because every GetInt and GetStr call above reads from
			// db.
			db.Release();
		}
		
		/// <summary>
		/// バトルステージデータ取得
		/// </summary>
		/// <param name="id">ステージ id</param>
		public Data Get(int id)
		{
			// Linear search that returns the first row whose ID matches, or null when none does.
			// If Load runs twice the rows are appended again, and Find still returns the earlier
			// copy.
			return dataList.Find(x => x.ID == id);
		}
		
		private System.Collections.Generic.List<Data> dataList = new System.Collections.Generic.List<Data>();
	
		//================================================================================
		// バトルステージのデータ
		//================================================================================
		public sealed class Data
		{
			//! ステージ id
			public int ID { get; private set; }
			
			//! ステージで使うレベル名
			public string LevelName { get; private set; }
						

			public Data( int id , string levelName )
			{
				ID = id ;
				LevelName = levelName ;
			}
		}
	}
}
