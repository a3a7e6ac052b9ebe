// =====================================================
// ★AUTO GENERATOR: MasterDataGenerator.cs
// =====================================================

namespace Project.Data
{
	/// <summary>
	/// スキルのマスターデータ作成クラス
	/// </summary>
	public sealed class MasterSkill
	{
		/// <summary>
		/// データをロードする
		/// </summary>
		public void Load()
		{
			Framework.Db db = new Framework.Db("Db/db_mst_skill");
			for( int i = 0; i < db.Count; i++ )
			{
				int id = db.GetInt(i, 0);
				// Rows whose id is zero or negative are skipped and can never be found by Get.
				if( id > 0 )
				{
					// Column 3 is cast straight to EffectType. C# enum casts do not check the
					// value, so an undefined number is kept as-is rather than rejected.
					Data data = new Data(id,db.GetInt(i, 1),db.GetInt(i, 2),(EffectType)db.GetInt(i, 3),db.GetInt(i, 4),db.GetInt(i, 5),db.GetInt(i, 6),db.GetInt(i, 7));
					dataList.Add(data);
				}
			}
			db.Release();
		}
		
		/// <summary>
		///	スキルデータ取得
		/// </summary>
		/// <param name="id">スキルの id</param>
		public Data Get(int id)
		{
			// Returns the first skill with a matching ID, or null. Ids of zero or below always
			// give null because Load never stores them.
			return dataList.Find(x => x.ID == id);
		}
		
		/// <summary>
		/// Holds only the rows that passed the positive-id check, in table order.
		/// </summary>
		private System.Collections.Generic.List<Data> dataList = new System.Collections.Generic.List<Data>();

	
		//================================================================================
		// スキルのデータ
		//================================================================================
		public sealed class Data
		{
			//! スキルuid
			public int ID { get; private set; }
			
			//! 名称テキストid
			public int NameTextID { get; private set; }
			
			//! 説明テキストid
			public int DescriptTextID { get; private set; }
			
			//! エフェクトタイプ
			public EffectType EffectType { get; private set; }
			
			//! エフェクト1のReadableTable id
			public int Effect1RID { get; private set; }
			
			//! エフェクト2のReadableTable id
			public int Effect2RID { get; private set; }
			
			//! SERID1
			public int Se1RID { get; private set; }
			
			//! SERID2
			public int Se2RID { get; private set; }
						

			/// <summary>
			/// The name and description are text ids, which are looked up through MasterText.Get.
			/// </summary>
			public Data( int id , int nameTextId , int descriptTextId , EffectType effectType , int effect1Rid , int effect2Rid , int se1Rid , int se2Rid )
			{
				// The constructor copies its eight arguments unchanged; any scaling or validation
				// would have to happen in Load before this call.
				ID = id ;
				NameTextID = nameTextId ;
				DescriptTextID = descriptTextId ;
				EffectType = effectType ;
				Effect1RID = effect1Rid ;
				Effect2RID = effect2Rid ;
				Se1RID = se1Rid ;
				Se2RID = se2Rid ;
			}
		}
		/// <summary>
		/// エフェクトタイプ
		/// </summary>
		public enum EffectType
		{
			/// <summary>
			/// None is 0. It is the default for an EffectType field and also what a 0 in column 3
			/// of a row becomes.
			/// </summary>
			None = 0,
			PlayerUnitPowerCriticalRateUp = 1,
			DrawCard = 2,
			EnemyUnitDamageOfTime = 3,
			PlayerUnitLifeRegeneration = 4,
			PlayerUnitAttackSpeedMoveSpeedUp = 5,
			EnemyUnitFreeze = 6,
			UseCard = 7,
			ManaChargeBoostSkill = 8,
			PlayerInvincible = 9,
			EnemyBaseDirectAttack = 10,
			
		}
	}
}
