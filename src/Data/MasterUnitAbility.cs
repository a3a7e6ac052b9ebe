// =====================================================
// ★AUTO GENERATOR: MasterDataGenerator.cs
// =====================================================

namespace Project.Data
{
	/// <summary>
	/// ユニットのアビリティのマスターデータ作成クラス
	/// </summary>
	public sealed class MasterUnitAbility
	{
		/// <summary>
		/// データをロードする
		/// </summary>
		public void Load()
		{
			Framework.Db db = new Framework.Db("Db/db_mst_unit_ability");
			for( int i = 0; i < db.Count; i++ )
			{
				// Reads thirteen columns. Column 0 is the unit id, followed by six pairs of
				// ability id and parameter id, in the order summon, move, attack, defense,
				// disappear and other.
				Data data = new Data(db.GetInt(i, 0),db.GetInt(i, 1),db.GetInt(i, 2),db.GetInt(i, 3),db.GetInt(i, 4),db.GetInt(i, 5),db.GetInt(i, 6),db.GetInt(i, 7),db.GetInt(i, 8),db.GetInt(i, 9),db.GetInt(i, 10),db.GetInt(i, 11),db.GetInt(i, 12));
				dataList.Add(data);
			}
			// Release runs only after every row's thirteen columns have been read.
			db.Release();
		}
		
		/// <summary>
		/// ユニットごとのアビリティデータ取得
		/// </summary>
		/// <param name="id">ユニットの id</param>
		public Data Get(int id)
		{
			// Searches on UnitID rather than a separate row id. It returns the first match, or
			// null when a unit has no ability row.
			return dataList.Find(x => x.UnitID == id);
		}
		
		/// <summary>
		/// Holds one entry per loaded row. If a unit has more than one row, only its first row can
		/// be reached.
		/// </summary>
		private System.Collections.Generic.List<Data> dataList = new System.Collections.Generic.List<Data>();
	
		//================================================================================
		// ユニットのアビリティのデータ
		//================================================================================
		public sealed class Data
		{
			//! ユニットuid
			public int UnitID { get; private set; }
			
			//! 召喚アビリティid
			public int SummonAbilityID { get; private set; }
			
			//! 召喚アビリティパラメーターid
			public int SummonAbilityParamID { get; private set; }
			
			//! 移動中アビリティid
			public int MoveAbilityID { get; private set; }
			
			//! 移動中アビリティパラメーターid
			public int MoveAbilityParamID { get; private set; }
			
			//! 攻撃中アビリティid
			public int AttackAbilityID { get; private set; }
			
			//! 攻撃中アビリティパラメーターid
			public int AttackAbilityParamID { get; private set; }
			
			//! 被攻撃時アビリティid
			public int DefenseAbilityID { get; private set; }
			
			//! 被攻撃時アビリティパラメーターid
			public int DefenseAbilityParamID { get; private set; }
			
			//! 消滅時アビリティid
			public int DisappearAbilityID { get; private set; }
			
			//! 消滅中アビリティパラメーターid
			public int DisappearAbilityParamID { get; private set; }
			
			//! その他アビリティid
			public int OtherAbilityID { get; private set; }
			
			//! その他アビリティパラメーターid
			public int OtherAbilityParamID { get; private set; }
						

			/// <summary>
			/// Each ability id is stored next to its parameter id. The two arguments of a pair are
			/// adjacent ints, so swapping them compiles but stores the wrong values.
			/// </summary>
			public Data( int unitId , int summonAbilityId , int summonAbilityParamId , int moveAbilityId , int moveAbilityParamId , int attackAbilityId , int attackAbilityParamId , int defenseAbilityId , int defenseAbilityParamId , int disappearAbilityId , int disappearAbilityParamId , int otherAbilityId , int otherAbilityParamId )
			{
				UnitID = unitId ;
				SummonAbilityID = summonAbilityId ;
				SummonAbilityParamID = summonAbilityParamId ;
				MoveAbilityID = moveAbilityId ;
				MoveAbilityParamID = moveAbilityParamId ;
				AttackAbilityID = attackAbilityId ;
				AttackAbilityParamID = attackAbilityParamId ;
				DefenseAbilityID = defenseAbilityId ;
				DefenseAbilityParamID = defenseAbilityParamId ;
				DisappearAbilityID = disappearAbilityId ;
				DisappearAbilityParamID = disappearAbilityParamId ;
				OtherAbilityID = otherAbilityId ;
				OtherAbilityParamID = otherAbilityParamId ;
			}
		}
	}
}
