// =====================================================
// ★AUTO GENERATOR: MasterDataGenerator.cs
// =====================================================

namespace Project.Data
{
	/// <summary>
	/// ユニットのマスターデータ作成クラス
	/// </summary>
	public sealed class MasterUnit
	{
		/// <summary>
		/// データをロードする
		/// </summary>
		public void Load()
		{
			Framework.Db db = new Framework.Db("Db/db_mst_unit");
			for( int i = 0; i < db.Count; i++ )
			{
				// Integer columns are converted as they are read. Columns 7, 10 to 14 and 17 to 21
				// are multiplied by 0.001f and column 15 by 0.01f: a stored 1500 becomes 1.5f, and
				// a critical rate stored as 25 becomes 0.25f. Columns 16 and 22 stay integers, and
				// columns 4, 8, 9, 23 and 24 are cast to the nested enums without any check.
				Data data = new Data(db.GetInt(i, 0),db.GetInt(i, 1),db.GetInt(i, 2),db.GetInt(i, 3),(Rarity)db.GetInt(i, 4),db.GetInt(i, 5),db.GetInt(i, 6),(db.GetInt(i, 7)*0.001f),(RangeType)db.GetInt(i, 8),(AttackType)db.GetInt(i, 9),(db.GetInt(i, 10)*0.001f),(db.GetInt(i, 11)*0.001f),(db.GetInt(i, 12)*0.001f),(db.GetInt(i, 13)*0.001f),(db.GetInt(i, 14)*0.001f),(db.GetInt(i, 15)*0.01f),db.GetInt(i, 16),(db.GetInt(i, 17)*0.001f),(db.GetInt(i, 18)*0.001f),(db.GetInt(i, 19)*0.001f),(db.GetInt(i, 20)*0.001f),(db.GetInt(i, 21)*0.001f),db.GetInt(i, 22),(SpeedType)db.GetInt(i, 23),(SpeedType)db.GetInt(i, 24));
				dataList.Add(data);
			}
			db.Release();
		}
		
		/// <summary>
		/// ユニットデータ取得
		/// </summary>
		/// <param name="id">ユニットのid</param>
		public Data Get(int id)
		{
			// Linear search by ID that returns the first match, or null for an unknown unit.
			return dataList.Find(x => x.ID == id);
		}
		
		/// <summary>
		/// ユニットリスト取得
		/// </summary>
		public System.Collections.Generic.List<Data> GetAll()
		{
			// Returns the stored list itself, not a copy. Adding or removing items through it
			// changes what Get finds, and its Data objects are the same ones Get returns.
			return dataList;
		}
		
		/// <summary>
		/// Shared by Get and GetAll and filled only by Load, in table order.
		/// </summary>
		private System.Collections.Generic.List<Data> dataList = new System.Collections.Generic.List<Data>();
	
		//================================================================================
		// ユニットのデータ
		//================================================================================
		public sealed class Data
		{
			//! ユニットuid
			public int ID { get; private set; }
			
			//! 名称テキストid
			public int NameTextID { get; private set; }
			
			//! 説明テキストid
			public int DescriptTextID { get; private set; }
			
			//! 解放条件id
			public int UnlockConditionID { get; private set; }
			
			//! レアリティ
			public Rarity Rarity { get; private set; }
			
			//! 召喚コスト
			public int Cost { get; set; }
			
			//! ユニットタイプid
			public int UnitTypeID { get; private set; }
			
			//! 索敵範囲
			public float SeekRange { get; set; }
			
			//! 射程範囲タイプ
			public RangeType RangeType { get; private set; }
			
			//! 攻撃タイプ
			public AttackType AttackType { get; private set; }
			
			//! 攻撃範囲
			public float AttackRange { get; set; }
			
			//! 攻撃開始前 Interval
			public float AttackBeforeInterval { get; set; }
			
			//! 攻撃中 Duration
			public float AttackDuration { get; set; }
			
			//! 攻撃終了後 Interval
			public float AttackAfterInterval { get; set; }
			
			//! 移動速度
			public float MoveSpeed { get; set; }
			
			//! 会心率
			public float CriticalRate { get; set; }
			
			//! 編成数
			public int UnitNum { get; set; }
			
			//! 生成間隔[秒]
			public float AppearInterval { get; set; }
			
			//! 攻撃オブジェクト開始高さ
			public float ShootStartHeight { get; private set; }
			
			//! 最小高さ発射角度
			public float ShootHeightMin { get; set; }
			
			//! 最高高さ発射角度
			public float ShootHeightMax { get; set; }
			
			//! 弾速
			public float BulletSpeed { get; set; }
			
			//! 売却価格
			public int Price { get; private set; }
			
			//! 攻撃速度段階
			public SpeedType AttackSpeedType { get; private set; }
			
			//! 移動速度段階
			public SpeedType MoveSpeedType { get; private set; }
						

			/// <summary>
			/// Cost, SeekRange, MoveSpeed, CriticalRate and several others have public setters. A
			/// change made through any reference to a Data is therefore seen by every other holder
			/// of it, including later Get calls.
			/// </summary>
			public Data( int id , int nameTextId , int descriptTextId , int unlockConditionId , Rarity rarity , int cost , int unitTypeId , float seekRange , RangeType rangeType , AttackType attackType , float attackRange , float attackBeforeInterval , float attackDuration , float attackAfterInterval , float moveSpeed , float criticalRate , int unitNum , float appearInterval , float shootStartHeight , float shootHeightMin , float shootHeightMax , float bulletSpeed , int price , SpeedType attackSpeedType , SpeedType moveSpeedType )
			{
				ID = id ;
				NameTextID = nameTextId ;
				DescriptTextID = descriptTextId ;
				UnlockConditionID = unlockConditionId ;
				Rarity = rarity ;
				Cost = cost ;
				UnitTypeID = unitTypeId ;
				SeekRange = seekRange ;
				RangeType = rangeType ;
				AttackType = attackType ;
				AttackRange = attackRange ;
				AttackBeforeInterval = attackBeforeInterval ;
				AttackDuration = attackDuration ;
				AttackAfterInterval = attackAfterInterval ;
				MoveSpeed = moveSpeed ;
				CriticalRate = criticalRate ;
				UnitNum = unitNum ;
				AppearInterval = appearInterval ;
				ShootStartHeight = shootStartHeight ;
				ShootHeightMin = shootHeightMin ;
				ShootHeightMax = shootHeightMax ;
				BulletSpeed = bulletSpeed ;
				Price = price ;
				AttackSpeedType = attackSpeedType ;
				MoveSpeedType = moveSpeedType ;
			}
		}
		/// <summary>
		/// レアリティ
		/// </summary>
		public enum Rarity
		{
			/// <summary>
			/// None is 0, which is what a 0 in column 4 of a unit row produces; the named rarities
			/// run from 1 to 4.
			/// </summary>
			None = 0,
			//! ノーマル
			Common = 1,
			//! レア
			Rare = 2,
			//! ミスティック
			Mystick = 3,
			//! レジェンド
			Legend = 4,
			
		}
		/// <summary>
		/// 射程範囲タイプ
		/// </summary>
		public enum RangeType
		{
			/// <summary>
			/// None is 0, produced by a 0 in column 8; the three named ranges are 1 to 3.
			/// </summary>
			None = 0,
			//! 近距離
			Near = 1,
			//! 中距離
			Middle = 2,
			//! 遠距離
			Far = 3,
			
		}
		/// <summary>
		/// 攻撃タイプ
		/// </summary>
		public enum AttackType
		{
			/// <summary>
			/// None is 0, produced by a 0 in column 9; the seven named attack kinds are numbered 1
			/// to 7.
			/// </summary>
			None = 0,
			//! 単体近接
			MeleeSingle = 1,
			//! 範囲近接
			MeleeRange = 2,
			//! 単体直接
			DirectFireSingle = 3,
			//! 範囲直接
			DirectFireRange = 4,
			//! 山なり攻撃（砲撃）単体
			HighAngleFireSingle = 5,
			//! 山なり攻撃（砲撃）範囲
			HighAngleFireRange = 6,
			//! 爆撃
			AirStrikeRange = 7,
			
		}
		/// <summary>
		/// 速度段階
		/// </summary>
		public enum SpeedType
		{
			//! 未定義
			None = 0,
			//! 最低
			VerySlow = 1,
			//! 低速
			Slow = 2,
			//! 標準
			Normal = 3,
			//! 高速
			Fast = 4,
			//! 最高
			VeryFast = 5,
			
		}
	}
}
