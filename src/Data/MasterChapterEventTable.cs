/*
 * Reads chapter event rows into a list at Load. It finds the event for a character at a given
 * count by scanning for the first row whose CharacterID and Count both match.
 */
using System.Collections.Generic;

namespace Project.Data
{
	/// <summary>
	/// チャプタイベントテーブル.
	/// </summary>
	public sealed class MasterChapterEventTable
	{
		/// <summary>
		/// ロード.
		/// </summary>
		public void Load()
		{
			var db = new Framework.Db("Db/db_mst_chapter_event_table");

			for( int i=0; i<db.Count; i++ )
			{
				// Columns 0 to 4 map in order to ID, character ID, count, event adventure ID and
				// reward ID.
				var data = new Data
				(
					db.GetInt( i, 0 ),
					db.GetInt( i, 1 ),
					db.GetInt( i, 2 ),
					db.GetInt( i, 3 ),
					db.GetInt( i, 4 )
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
		public Data Get( int characterId, int count )
		{
			// Returns null when no row matches. If two rows share a character and count, only the
			// earlier one in the file is found.
			return this.dataList.Find( x => x.CharacterID == characterId && x.Count == count );
		}

		/// <summary>
		/// データ.
		/// </summary>
		public sealed class Data
		{
			/// <summary>ID.</summary>
			public int ID	{ get; private set; }
			/// <summary>キャラID.</summary>
			public int CharacterID	{ get; private set; }
			/// <summary>カウント.</summary>
			public int Count { get; private set; }
			/// <summary>イベントアドベンチャーID.</summary>
			public int EventAdvID	{ get; private set; }
			/// <summary>報酬ID.</summary>
			public int RewardID	{ get; private set; }

			/// <summary>
			/// データ作成.
			/// </summary>
			public Data
			(
				int id,
				int characterId,
				int count,
				int eventAdvId,
				int rewardId
			)
			{
				this.ID	= id;
				this.CharacterID = characterId;
				this.Count = count;
				this.EventAdvID = eventAdvId;
				this.RewardID = rewardId;
			}
		}
	}
}
