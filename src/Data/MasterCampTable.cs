using System.Collections.Generic;

namespace Project.Data
{
	/// <summary>
	/// キャンプテーブル.
	/// </summary>
	public sealed class MasterCampTable
	{
		/// <summary>
		/// ロード.
		/// </summary>
		public void Load()
		{
			// Rows keep file order. If two rows share an ID, Get only ever returns the first one.
			var db = new Framework.Db("Db/db_mst_camp_table");

			for( int i=0; i<db.Count; i++ )
			{
				var data = new Data
				(
					db.GetInt( i, 0 ),
					db.GetInt( i, 1 )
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
		public Data Get( int campId )
		{
			// Returns null when nothing matches.
			return this.dataList.Find( x => x.ID == campId );
		}

		/// <summary>
		/// データ.
		/// </summary>
		public sealed class Data
		{
			/// <summary>ID.</summary>
			public int ID { get; private set; }
			/// <summary>捜索報酬ID.</summary>
			public int SearchRewardID { get; private set; }

			/// <summary>
			/// データ作成.
			/// </summary>
			public Data( int id, int searchRewardId )
			{
				this.ID	= id;
				this.SearchRewardID	= searchRewardId;
			}
		}
	}
}
