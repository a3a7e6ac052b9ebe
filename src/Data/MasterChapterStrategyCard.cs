/*
 * Holds the strategy map card definitions loaded from one table and maps each card's ID straight
 * onto the CardType enum. Each card has name and description text IDs, two resource ID strings and
 * a character card flag.
 */
using System.Collections.Generic;

namespace Project.Data
{
	/// <summary>
	/// 戦略マップのカードテーブル.
	/// </summary>
	public sealed class MasterChapterStrategyCard
	{
		/// <summary>カードの種類.</summary>
		public enum CardType
		{
			/// <summary>
			/// Order matters here: Type casts the card ID, so these names stand for IDs 0 to 6.
			/// </summary>
			None,
			NormalBattle,
			EliteBattle,
			BossBattle,
			Shop,
			Camp,
			Event
		}

		/// <summary>
		/// ロード.
		/// </summary>
		public void Load()
		{
			var db = new Framework.Db("Db/db_mst_chapter_strategy_card");

			for( int i=0; i<db.Count; i++ )
			{
				// Columns 3 and 4 are read as strings. Column 5 becomes true only when it equals
				// 1; 0 or any other value gives false.
				var data = new Data
				(
					db.GetInt( i, 0 ),
					db.GetInt( i, 1 ),
					db.GetInt( i, 2 ),
					db.GetStr( i, 3 ),
					db.GetStr( i, 4 ),
					db.GetInt( i, 5 ) == 1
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
		public Data Get( int id )
		{
			return this.dataList.Find( x => x.ID == id );
		}

		/// <summary>
		/// すべてのデータ取得.
		/// </summary>
		public List<Data> GetAll()
		{
			return this.dataList;
		}

		/// <summary>
		/// データ.
		/// </summary>
		public sealed class Data
		{
			/// <summary>ID.</summary>
			public int ID { get; private set; }
			/// <summary>名前テキストID.</summary>
			public int NameTextID { get; private set; }
			/// <summary>説明テキストID.</summary>
			public int DescriptTextID { get; private set; }
			/// <summary>リソースID.</summary>
			public string RID { get; private set; }
			/// <summary>マップのアイコンリソースID.</summary>
			public string MapIconRID { get; private set; }
			/// <summary>キャラカードかどうか.trueならキャラカード、falseならそれ以外.</summary>
			public bool IsCharacterCard { get; private set; }
			/// <summary>
			/// A cast from int never checks range. ID 5 reads as Camp, while ID 9 yields an unnamed
			/// value that matches no member.
			/// </summary>
			public CardType Type
            {
				get
                {
					return (CardType)this.ID;
				}
            }

			/// <summary>
			/// データ作成.
			/// </summary>
			public Data(
				int id,
				int nameTextId,
				int descriptTextId,
				string rid,
				string mapIconRid,
				bool isCharacterCard )
			{
				this.ID = id;
				this.NameTextID = nameTextId;
				this.DescriptTextID = descriptTextId;
				this.RID = rid;
				this.MapIconRID = mapIconRid;
				this.IsCharacterCard = isCharacterCard;
			}
		}
	}
}
