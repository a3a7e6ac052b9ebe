// =====================================================
// ★AUTO GENERATOR: MasterDataGenerator.cs
// =====================================================

namespace Project.Data
{
	/// <summary>
	/// カード入荷ユニットテーブルのマスターデータ作成クラス
	/// </summary>
	public sealed class MasterShopUnitTable
	{
		/// <summary>
		/// データをロードする
		/// </summary>
		public void Load()
		{
			// Rows are grouped by table id: column 0 names the group and column 1 is one unit id
			// in it.
			Framework.Db db = new Framework.Db("Db/db_mst_shop_unit_table");
			for( int i = 0; i < db.Count; i++ )
			{
				Data data = new Data(db.GetInt(i, 1));
				int table_id = db.GetInt(i, 0);

				// Creates a group's list the first time its table id appears, so rows of the same
				// group need not be adjacent. For example, rows (1,10), (2,20), (1,30) give table
				// 1 the list [10, 30].
				if (!dataList.ContainsKey(table_id))
				{
					dataList.Add(table_id, new System.Collections.Generic.List<MasterShopUnitTable.Data>());
				}

				dataList[table_id].Add(data);
			}
			db.Release();
		}
		
		/// <summary>
		/// テーブルをもとにデータ取得
		/// </summary>
		/// <param name="id">テーブルのid</param>
		public System.Collections.Generic.List<Data> Get(int id)
		{
			// The dictionary indexer throws KeyNotFoundException for a table id that had no rows.
			// The list returned is the stored one, so changing it alters later results.
			return dataList[id];
		}
		
		private System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<Data>> dataList = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<Data>>();
	
		//================================================================================
		// カードのデータ
		//================================================================================
		public sealed class Data
		{
			//! ユニットuid
			public int UnitID { get; private set; }
						

			public Data( int unitId )
			{
				UnitID = unitId ;
			}
		}
	}
}
