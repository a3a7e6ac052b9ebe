// =====================================================
// ★AUTO GENERATOR: MasterDataGenerator.cs
// =====================================================

namespace Project.Data
{
	/// <summary>
	/// カード入荷レアリティ抽選テーブルのマスターデータ作成クラス
	/// </summary>
	public sealed class MasterShopRarityLotTable
	{
		/// <summary>
		/// データをロードする
		/// </summary>
		public void Load()
		{
			// Each row becomes one Data. Column 0 is the id, and columns 1 to 4 are the common,
			// rare, mystic and legend rates in that order.
			Framework.Db db = new Framework.Db("Db/db_mst_shop_rarity_lot_table");
			for( int i = 0; i < db.Count; i++ )
			{
				// Rates are kept as the raw integers from the table; nothing here scales them or
				// checks what they add up to.
				Data data = new Data(db.GetInt(i, 0),db.GetInt(i, 1),db.GetInt(i, 2),db.GetInt(i, 3),db.GetInt(i, 4));
				dataList.Add(data);
			}
			db.Release();
		}
		
		/// <summary>
		/// カードデータ取得
		/// </summary>
		/// <param name="id">カードのid</param>
		public Data Get(int id)
		{
			// Returns the first entry with a matching ID, or null when the id is absent, so
			// callers must check for null before reading a rate.
			return dataList.Find(x => x.ID == id);
		}
		
		/// <summary>
		/// Filled only by Load; until Load has run, Get returns null for every id.
		/// </summary>
		private System.Collections.Generic.List<Data> dataList = new System.Collections.Generic.List<Data>();
	
		//================================================================================
		// カードのデータ
		//================================================================================
		public sealed class Data
		{
			//! カードのuid
			public int ID { get; private set; }
			
			//! ノーマルレアリティの抽選割合
			public int CommonRate { get; private set; }
			
			//! レアレアリティの抽選割合
			public int RareRate { get; private set; }
			
			//! ミスティックレアリティの抽選割合
			public int MysticRate { get; private set; }
			
			//! レジェンドレアリティの抽選割合
			public int LegendRate { get; private set; }
						

			public Data( int id , int commonRate , int rareRate , int mysticRate , int legendRate )
			{
				ID = id ;
				CommonRate = commonRate ;
				RareRate = rareRate ;
				MysticRate = mysticRate ;
				LegendRate = legendRate ;
			}
		}
	}
}
