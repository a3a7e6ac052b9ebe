/*
 * Groups battle lot rows by the ID in column 0 into a dictionary at Load. Get then hands back
 * every lot rate and battle ID pair that shares that ID, in file order.
 */
using System.Collections.Generic;

namespace Project.Data
{
	/// <summary>
	/// チャプター戦闘抽選テーブル.
	/// </summary>
	public sealed class MasterChapterBattleLotTable
	{
		/// <summary>
		/// ロード.
		/// </summary>
		public void Load()
		{
			var db = new Framework.Db("Db/db_mst_chapter_battle_lot_table");

			for( int i=0; i<db.Count; i++ )
			{
				var id = db.GetInt( i, 0 );

				// The first row seen for an ID creates its list, and later rows with the same ID
				// append to it.
				if( this.dataList.ContainsKey( id ) == false )
				{
					this.dataList.Add( id, new List<Data>() );
				}

				var data = new Data
				(
					db.GetInt( i, 1 ),
					db.GetInt( i, 2 )
				);

				this.dataList[id].Add( data );
			}

			db.Release();
		}

		/// <summary> リスト.</summary>
		private Dictionary<int, List<Data>> dataList = new Dictionary<int, List<Data>>();

		/// <summary>
		/// データ取得.
		/// </summary>
		public List<Data> Get( int id )
		{
			// The dictionary indexer throws KeyNotFoundException for an ID no row used. The list
			// returned is the stored one, not a copy.
			return this.dataList[id];
		}
		/// <summary>
		/// データ.
		/// </summary>
		public sealed class Data
		{
			/// <summary>抽選確率.</summary>
			public int LotRate	{ get; private set; }
			/// <summary>バトルのID.</summary>
			public int	BattleID	{ get; private set; }


			/// <summary>
			/// データ作成.
			/// </summary>
			public Data
			(
				int lotRate,
				int battleId
			)
			{
				this.LotRate = lotRate;
				this.BattleID = battleId;
			}
		}

	}
}
