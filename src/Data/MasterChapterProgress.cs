/*
 * Loads chapter progress rows and looks them up by ID or by character and chapter with a
 * first-match scan. Each row holds an ID, a character ID, a chapter number and a ten-element array
 * taken from columns 3 to 12.
 */
using System.Collections.Generic;

namespace Project.Data
{
	/// <summary>
	/// チャプタ進行テーブル.
	/// </summary>
	public sealed class MasterChapterProgress
	{
		/// <summary>
		/// ロード.
		/// </summary>
		public void Load()
		{
			var db = new Framework.Db("Db/db_mst_chapter_progress");

			for( int i=0; i<db.Count; i++ )
			{
				// The array always has exactly ten entries in column order, so index 0 is column 3
				// and index 9 is column 12.
				var data = new Data
				(
					db.GetInt( i, 0 ),
					db.GetInt( i, 1 ),
					db.GetInt( i, 2 ),
					new int[]
					{
						db.GetInt( i, 3 ),
						db.GetInt( i, 4 ),
						db.GetInt( i, 5 ),
						db.GetInt( i, 6 ),
						db.GetInt( i, 7 ),
						db.GetInt( i, 8 ),
						db.GetInt( i, 9 ),
						db.GetInt( i, 10 ),
						db.GetInt( i, 11 ),
						db.GetInt( i, 12 ),
					}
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
		public Data Get( int chapterId )
		{
			return this.dataList.Find( x => x.ID == chapterId );
		}

		/// <summary>
		/// データ取得.
		/// </summary>
		public Data Get( int characterId, int chapter )
		{
			// Returns null when this character and chapter pair is absent.
			return this.dataList.Find( x => x.CharacterID == characterId && x.Chapter == chapter );
		}

		/// <summary>
		/// データ取得.
		/// </summary>
		public List<Data> GetAll()
		{
			// Hands out the stored list itself. A caller that adds, removes or reorders entries
			// changes what every later Get sees.
			return this.dataList;
		}

		/// <summary>
		/// データ.
		/// </summary>
		public sealed class Data
		{
			/// <summary>ID.</summary>
			public int ID	{ get; private set; }
			/// <summary>キャラID.</summary>
			public int CharacterID { get; private set; }
			/// <summary>章.</summary>
			public int Chapter { get; private set; }
			/// <summary>各部のID配列.</summary>
			public int[] CountoryList { get; private set; }

			/// <summary>
			/// データ作成.
			/// </summary>
			public Data
			(
				int id,
				int characterId,
				int chapter,
				int[] countryList
			)
			{
				this.ID	= id;
				this.CharacterID = characterId;
				this.Chapter = chapter;
				this.CountoryList = countryList;
			}
		}
	}
}
