// =====================================================
// ★AUTO GENERATOR: MasterDataGenerator.cs
// =====================================================

namespace Project.Data
{
	/// <summary>
	/// ユニットSE-IDのマスターデータ作成クラス
	/// </summary>
	public sealed class MasterSoundUnitSe
	{
		/// <summary>
		/// データをロードする
		/// </summary>
		public void Load()
		{
			Framework.Db db = new Framework.Db("Db/db_mst_sound_unit_se");
			for( int i = 0; i < db.Count; i++ )
			{
				int id = db.GetInt(i, 0);
				// Rows with an id of zero or below are skipped, so Get never returns them.
				if( id > 0 )
				{
					// After the id in column 0, columns 1 to 4 are the summon, disappear, attack
					// and landing resource ids.
					Data data = new Data(id,db.GetInt(i, 1),db.GetInt(i, 2),db.GetInt(i, 3),db.GetInt(i, 4));
					dataList.Add(data);
				}
			}
			db.Release();
		}
		
		/// <summary>
		/// ユニットSE-IDデータ取得
		/// </summary>
		/// <param name="id">ユニットSE-IDの id</param>
		public Data Get(int id)
		{
			// Matches on UnitID, which holds the column-0 id that the constructor receives as id.
			// It returns the first match, or null.
			return dataList.Find(x => x.UnitID == id);
		}
		
		private System.Collections.Generic.List<Data> dataList = new System.Collections.Generic.List<Data>();

	
		//================================================================================
		// ユニットSE-IDのデータ
		//================================================================================
		public sealed class Data
		{
			//! ユニットID
			public int UnitID { get; private set; }
			
			//! 召喚SE
			public int SummonRID { get; private set; }
			
			//! 消えるSE
			public int DisappearRID { get; private set; }
			
			//! 攻撃SE
			public int AttackRID { get; private set; }
			
			//! 降りるSE
			public int LandingRID { get; private set; }
						

			/// <summary>
			/// The parameter dispRID is stored in DisappearRID; the other parameters go to
			/// properties of the same name.
			/// </summary>
			public Data( int id , int summonRID , int dispRID , int attackRID , int landingRID )
			{
				UnitID = id ;
				SummonRID = summonRID ;
				DisappearRID = dispRID ;
				AttackRID = attackRID ;
				LandingRID = landingRID ;
			}
		}
	}
}
