/*
 * Reads each character's base life for five levels, from columns 1 to 5, into a list. It then
 * returns the value for one character at one level.
 */
using System.Collections.Generic;

namespace Project.Data
{
	/// <summary>
	/// キャラクター基本ライフテーブル.
	/// </summary>
	public sealed class MasterCharacterBaseLife
	{
		/// <summary>
		/// ロード.
		/// </summary>
		public void Load()
		{
			var db = new Framework.Db("Db/db_mst_character_base_life");

			for( int i=0; i<db.Count; i++ )
			{
				var id = db.GetInt( i, 0 );
				var lifeList = new List<int>();
				lifeList.Add( db.GetInt( i, 1 ) );
				lifeList.Add( db.GetInt( i, 2 ) );
				lifeList.Add( db.GetInt( i, 3 ) );
				lifeList.Add( db.GetInt( i, 4 ) );
				lifeList.Add( db.GetInt( i, 5 ) );

				var data = new Data( id, lifeList );
				this.dataList.Add( data );
			}

			db.Release();
		}

		/// <summary> リスト.</summary>
		private List<Data> dataList = new List<Data>();

		/// <summary>
		/// データ取得.
		/// </summary>
		public int GetLife( int id, int level )
		{
			// An unknown character yields 0 rather than an error.
			var data = dataList.Find(x => x.CharacterID == id);
			if( data == null ) { return 0; }

			// Level is one-based: level 1 reads LifeList[0] and level 5 reads LifeList[4], which
			// is column 5. Level 0 or any level above 5 throws ArgumentOutOfRangeException.
			return data.LifeList[level - 1];
		}

		/// <summary>
		/// データ.
		/// </summary>
		public sealed class Data
		{
			/// <summary>ID.</summary>
			public int CharacterID { get; private set; }
			/// <summary>
			/// Always holds five entries, filled in column order by Load.
			/// </summary>
			public List<int> LifeList
			{
				get; private set;
			}

			/// <summary>
			/// データ作成.
			/// </summary>
			public Data( int characterId, List<int> lifeList)
			{
				this.CharacterID = characterId;
				this.LifeList = lifeList;
			}
		}
	}
}
