// =====================================================
// ★AUTO GENERATOR: MasterDataGenerator.cs
// =====================================================

namespace Project.Data
{
	/// <summary>
	/// ユニットのパワーのマスターデータ作成クラス
	/// </summary>
	public sealed class MasterUnitPower
	{
		/// <summary>
		/// データをロードする
		/// </summary>
		public void Load()
		{
			// The list is reused as a buffer for every row. ToArray makes a separate array per
			// unit, so clearing the list does not alter earlier units' tables.
			System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();
			Framework.Db db = new Framework.Db("Db/db_mst_unit_power");
			for( int i = 0; i < db.Count; i++ )
			{
				list.Clear();
				// Reads the power for levels 1 to 40 from columns 1 to 40; column 0 holds the unit
				// id.
				for( int j = 1; j <= 40; j++ )
				{
					list.Add(db.GetInt(i, j));
				}
				Data data = new Data(db.GetInt(i, 0), list.ToArray());
				dataList.Add(data);
			}
		}
		
		/// <summary>
		/// ユニットのパワーデータ取得
		/// </summary>
		/// <param name="unitId">ユニットの id</param>
		public Data Get(int unitId)
		{
			// Returns the first entry whose UnitID matches, or null.
			return dataList.Find(x => x.UnitID == unitId);
		}

		/// <summary>
		/// ユニットのパワー取得
		/// </summary>
		/// <param name="unitId">ユニットの id</param>
		/// <param name="level">レベル</param>
		public int GetPower(int unitId, int level)
		{
			// If the unit is unknown, Get returns null and this call throws
			// NullReferenceException. An out-of-range level throws from the array access instead.
			return Get(unitId).GetPower(level);
		}
		
		private System.Collections.Generic.List<Data> dataList = new System.Collections.Generic.List<Data>();
	
		//================================================================================
		// ユニットのパワーのデータ
		//================================================================================
		public sealed class Data
		{
			//! ユニットuid
			public int UnitID { get; private set; }
			
			//! ユニットのパワー
			public int[] PowerTable { get; private set; }
						

			public Data( int unitId , int[] powerTable )
			{
				UnitID = unitId ;
				PowerTable = powerTable ;
			}
			
			public void SetPower(int level, int power)
			{
				// Converts the 1-based level to an index, so level 40 writes index 39 and level 0
				// throws IndexOutOfRangeException. The change is made in the stored table, and
				// every later GetPower for this unit sees it.
				PowerTable[level - 1] = power;
			}

			public int GetPower(int level)
			{
				// Reads with the same offset, so GetPower(1) returns the value from column 1 of
				// the row.
				return PowerTable[level - 1];
			}
		}
	}
}
