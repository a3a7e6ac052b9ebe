// =====================================================
// ★AUTO GENERATOR: MasterDataGenerator.cs
// =====================================================

namespace Project.Data
{
	/// <summary>
	/// スキルの強化パラメーターのマスターデータ作成クラス
	/// </summary>
	public sealed class MasterSkillParam
	{
		/// <summary>
		/// データをロードする
		/// </summary>
		public void Load()
		{
			Framework.Db db = new Framework.Db("Db/db_mst_skill_param");
			for( int i = 0; i < db.Count; i++ )
			{
				// Column 0 is the skill id and column 1 the level. Together they form the lookup
				// key, so one skill can have one row per level.
				Data data = new Data(db.GetInt(i, 0),db.GetInt(i, 1),db.GetInt(i, 2),db.GetInt(i, 3),db.GetInt(i, 4));
				dataList.Add(data);
			}
			db.Release();
		}
		
		/// <summary>
		/// スキルの強化パラメーターデータ取得
		/// </summary>
		/// <param name="skillId">スキルの id</param>
		/// <param name="level">スキルの強化レベル</param>
		public Data Get(int skillId, int level)
		{
			// Both id and level must match. For example, Get(5, 2) passes over rows (5,1) and
			// (6,2) and returns row (5,2), or null when no such row exists.
			return dataList.Find(x => x.ID == skillId && x.Level == level);
		}
		
		/// <summary>
		/// Rows are kept in table order. If a skill and level pair appears more than once, only the
		/// first copy can be found.
		/// </summary>
		private System.Collections.Generic.List<Data> dataList = new System.Collections.Generic.List<Data>();

	
		//================================================================================
		// スキルの強化パラメーターのデータ
		//================================================================================
		public sealed class Data
		{
			//! スキルuid
			public int ID { get; private set; }
			
			//! 強化レベル
			public int Level { get; private set; }
			
			//! 効果のパラメーター１
			public int Val1 { get; private set; }
			
			//! 効果のパラメーター２
			public int Val2 { get; private set; }
			
			//! 効果のパラメーター３
			public int Val3 { get; private set; }
						

			public Data( int id , int level , int val1 , int val2 , int val3 )
			{
				ID = id ;
				Level = level ;
				Val1 = val1 ;
				Val2 = val2 ;
				Val3 = val3 ;
			}
		}
	}
}
