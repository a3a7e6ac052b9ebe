// =====================================================
// ★AUTO GENERATOR: MasterDataGenerator.cs
// =====================================================

namespace Project.Data
{
	/// <summary>
	/// カード入荷テーブルのマスターデータ作成クラス
	/// </summary>
	public sealed class MasterShopTable
	{
		/// <summary>
		/// データをロードする
		/// </summary>
		public void Load()
		{
			// Reads thirteen integer columns per row. Column 0 is the id, and columns 1 to 12 map
			// in order to the constructor parameters from cardNum to legendUnitTableId.
			Framework.Db db = new Framework.Db("Db/db_mst_shop_table");
			for( int i = 0; i < db.Count; i++ )
			{
				// Every column is read as a plain int in a fixed position. If the table's columns
				// are reordered, values land in the wrong properties and no error is raised.
				Data data = new Data(db.GetInt(i, 0),db.GetInt(i, 1),db.GetInt(i, 2),db.GetInt(i, 3),db.GetInt(i, 4),db.GetInt(i, 5),db.GetInt(i, 6),db.GetInt(i, 7),db.GetInt(i, 8),db.GetInt(i, 9),db.GetInt(i, 10),db.GetInt(i, 11),db.GetInt(i, 12));
				dataList.Add(data);
			}
			// Release follows the loop so that all reads are finished before db is let go.
			db.Release();
		}
		
		/// <summary>
		/// カードデータ取得
		/// </summary>
		/// <param name="id">カードのid</param>
		public Data Get(int id)
		{
			// Linear search by ID. It returns null for an unknown id, and the first loaded entry
			// when an id appears more than once.
			return dataList.Find(x => x.ID == id);
		}
		
		/// <summary>
		/// Holds rows in table order and is appended to by Load. It starts empty, so Get returns
		/// null until Load has run.
		/// </summary>
		private System.Collections.Generic.List<Data> dataList = new System.Collections.Generic.List<Data>();
	
		//================================================================================
		// カードのデータ
		//================================================================================
		public sealed class Data
		{
			//! カードのuid
			public int ID { get; private set; }
			
			//! カード枚数
			public int CardNum { get; private set; }
			
			//! リロールの基本価格
			public int ReloadBasePrice { get; private set; }
			
			//! リロールの加算価格
			public int ReloadAddPrice { get; private set; }
			
			//! アップグレードの基本価格
			public int UpgradeBasePrice { get; private set; }
			
			//! アップグレードの加算価格
			public int UpgradeAddPrice { get; private set; }
			
			//! 削除の基本価格
			public int DeleteBasePrice { get; private set; }
			
			//! 削除の加算価格
			public int DeleteAddPrice { get; private set; }
			
			//! レアリティ抽選テーブルid
			public int RarityLotID { get; private set; }
			
			//! ノーマルユニットテーブルid
			public int CommonUnitTableID { get; private set; }
			
			//! レアユニットテーブルid
			public int RareUnitTableID { get; private set; }
			
			//! ミスティックユニットテーブルid
			public int MysticUnitTableID { get; private set; }
			
			//! レジェンドユニットテーブルid
			public int LegendUnitTableID { get; private set; }
						

			/// <summary>
			/// Assigns each parameter to the property of the matching name. All the setters are
			/// private, so a row's prices and table ids cannot change after it is built.
			/// </summary>
			public Data( int id , int cardNum , int reloadBasePrice , int reloadAddPrice , int upgradeBasePrice , int upgradeAddPrice , int deleteBasePrice , int deleteAddPrice , int rarityLotId , int commonUnitTableId , int rareUnitTableId , int mysticUnitTableId , int legendUnitTableId )
			{
				ID = id ;
				CardNum = cardNum ;
				ReloadBasePrice = reloadBasePrice ;
				ReloadAddPrice = reloadAddPrice ;
				UpgradeBasePrice = upgradeBasePrice ;
				UpgradeAddPrice = upgradeAddPrice ;
				DeleteBasePrice = deleteBasePrice ;
				DeleteAddPrice = deleteAddPrice ;
				RarityLotID = rarityLotId ;
				CommonUnitTableID = commonUnitTableId ;
				RareUnitTableID = rareUnitTableId ;
				MysticUnitTableID = mysticUnitTableId ;
				LegendUnitTableID = legendUnitTableId ;
			}
		}
	}
}
