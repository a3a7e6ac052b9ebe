// =====================================================
// ★AUTO GENERATOR: MasterDataGenerator.cs
// =====================================================

namespace Project.Data
{
	/// <summary>
	/// ユニットのライフのマスターデータ作成クラス
	/// </summary>
	public sealed class MasterUnitLife
	{
		/// <summary>
		/// データをロードする
		/// </summary>
		public void Load()
		{
			// One buffer list is reused for every row. ToArray below copies it into a new array,
			// so the Clear on the next row does not affect tables already stored.
			System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();
			Framework.Db db = new Framework.Db("Db/db_mst_unit_life");
			for( int i = 0; i < db.Count; i++ )
			{
				list.Clear();
				// Columns 1 to 40 hold the life for levels 1 to 40; column 0 is the unit id.
				for( int j = 1; j <= 40; j++ )
				{
					list.Add(db.GetInt(i, j));
				}
				Data data = new Data(db.GetInt(i, 0), list.ToArray());
				dataList.Add(data);
			}
		}
		
		/// <summary>
		/// ユニットのライフデータ取得
		/// </summary>
		/// <param name="unitId">ユニットの id</param>
		public Data Get(int unitId)
		{
			// Linear search by UnitID that returns the first match, or null.
			return dataList.Find(x => x.UnitID == unitId);
		}

		/// <summary>
		/// ユニットのライフ取得
		/// </summary>
		/// <param name="unitId">ユニットの id</param>
		/// <param name="level">レベル</param>
		public int GetLife(int unitId, int level)
		{
			// Get returns null for an unknown unit, which makes this line throw
			// NullReferenceException.
			return Get(unitId).GetLife(level);
		}
		
		private System.Collections.Generic.List<Data> dataList = new System.Collections.Generic.List<Data>();
	
		//================================================================================
		// ユニットのライフのデータ
		//================================================================================
		public sealed class Data
		{
			//! ユニットuid
			public int UnitID { get; private set; }
			
			//! ユニットのライフ
			public int[] LifeTable { get; private set; }
						

			public Data( int unitId , int[] lifeTable )
			{
				UnitID = unitId ;
				LifeTable = lifeTable ;
			}
			
			public void SetLife(int level, int life)
			{
				// The level is 1-based: level 1 writes index 0 and level 40 writes index 39, and
				// level 0 or a level above 40 throws IndexOutOfRangeException. The write goes into
				// the stored array, so later GetLife calls for this unit return the new value.
				LifeTable[level - 1] = life;
			}

			public int GetLife(int level)
			{
				// Uses the same 1-based mapping as SetLife, so GetLife(1) returns the value read
				// from column 1.
				return LifeTable[level - 1];
			}
		}
	}
}
