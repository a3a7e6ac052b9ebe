/*
 * Groups card deck entries by the deck ID in column 0 at Load. Get returns every entry of one
 * deck, each giving a card ID, a number of copies and whether the entry is fixed.
 */
using System.Collections.Generic;

namespace Project.Data
{
	/// <summary>
	/// 戦略マップのカードデッキテーブル.
	/// </summary>
	public sealed class MasterChapterStrategyCardDeck
	{
		/// <summary>
		/// ロード.
		/// </summary>
		public void Load()
		{
			var db = new Framework.Db("Db/db_mst_chapter_strategy_card_deck");

			for( int i=0; i<db.Count; i++ )
			{
				var id = db.GetInt( i, 0 );

				if( this.dataList.ContainsKey( id ) == false )
				{
					this.dataList.Add( id, new List<Data>() );
				}

				// Column 3 becomes IsFixed = true only when it is 1.
				var data = new Data
				(
					db.GetInt( i, 1 ),
					db.GetInt( i, 2 ),
					db.GetInt( i, 3 ) == 1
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
			// Throws KeyNotFoundException for a deck ID with no rows. Otherwise it returns the
			// stored list, so edits made by the caller persist.
			return this.dataList[id];
		}
		/// <summary>
		/// データ.
		/// </summary>
		public sealed class Data
		{
			/// <summary>枚数.</summary>
			public int	Number	{ get; private set; }
			/// <summary>カードのID.</summary>
			public int CardID	{ get; private set; }
			/// <summary>固定かどうか.</summary>
			public bool IsFixed	{ get; private set; }

			/// <summary>
			/// データ作成.
			/// </summary>
			public Data
			(
				int number,
				int cardId,
				bool isFixed
			)
			{
				this.Number = number;
				this.CardID = cardId;
				this.IsFixed = isFixed;
			}
		}

	}
}
