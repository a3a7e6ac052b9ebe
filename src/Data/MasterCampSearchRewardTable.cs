/*
 * Loads the camp search reward rows into a flat list and answers lookups by ID with every matching
 * row. One ID can therefore carry several reward candidates, each with its own LotRate weight.
 */
using System.Collections.Generic;

namespace Project.Data
{
	/// <summary>
	/// キャンプ捜索報酬テーブル.
	/// </summary>
	public sealed class MasterCampSearchRewardTable
	{

		/// <summary>
		/// ロード.
		/// </summary>
		public void Load()
		{
			var db = new Framework.Db("Db/db_mst_camp_search_reward_table");

			// Each row becomes one Data in file order: column 0 is the ID, 1 the reward ID and 2
			// the lot rate. Load appends without clearing, so a second call adds every row again.
			for( int i=0; i<db.Count; i++ )
			{
				var data = new Data
				(
					db.GetInt( i, 0 ),
					db.GetInt( i, 1 ),
					db.GetInt( i, 2 )
				);

				this.dataList.Add( data );
			}

			db.Release();
		}

		/// <summary> リスト.</summary>
		private List<Data> dataList = new List<Data>();

		/// <summary>
		/// データ取得.
		/// </summary>
		public List<Data> Get( int id )
		{
			// FindAll returns a new list that is empty, never null, when no row has this ID.
			return this.dataList.FindAll( x => x.ID == id );
		}

		/// <summary>
		/// データ.
		/// </summary>
		public sealed class Data
		{
			/// <summary>ID.</summary>
			public int ID { get; private set; }
			/// <summary>報酬ID.</summary>
			public int RewardID { get; private set; }
			/// <summary>抽選確率.</summary>
			public int LotRate { get; private set; }

			/// <summary>
			/// データ作成.
			/// </summary>
			public Data
			(
				int id,
				int rewardId,
				int lotRate
			)
			{
				this.ID	= id;
				this.RewardID	= rewardId;
				this.LotRate = lotRate;
			}
		}
	}
}
