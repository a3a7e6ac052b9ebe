/*
 * Loads one row per chapter with fourteen integer columns and finds a chapter by its ID, by the
 * pair of character ID and chapter number, or returns every row. A row ties the chapter to its
 * phase count and opponent, and to four adventure IDs for prologue, opening, ending and epilogue.
 * It also carries the punishment, starting deck, shop, camp and strategy map IDs.
 */
using System.Collections.Generic;

namespace Project.Data
{
	/// <summary>
	/// チャプタテーブル.
	/// </summary>
	public sealed class MasterChapterTable
	{
		/// <summary>
		/// ロード.
		/// </summary>
		public void Load()
		{
			var db = new Framework.Db("Db/db_mst_chapter_table");

			for( int i=0; i<db.Count; i++ )
			{
				// Columns 0 to 13 map by position to the constructor parameters, so inserting a
				// column in the data shifts every field after it.
				var data = new Data
				(
					db.GetInt( i, 0 ),
					db.GetInt( i, 1 ),
					db.GetInt( i, 2 ),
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
					db.GetInt( i, 13 )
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
			// A linear scan that returns the first row with this ID, or null.
			return this.dataList.Find( x => x.ID == chapterId );
		}

		/// <summary>
		/// データ取得.
		/// </summary>
		public Data Get( int characterId, int chapter )
		{
			// Used when the caller knows the character and chapter number rather than the row ID.
			// For example, character 3, chapter 2 finds the row holding those two values, or null.
			return this.dataList.Find( x => x.CharacterID == characterId && x.Chapter == chapter );
		}

		/// <summary>
		/// データ取得.
		/// </summary>
		public List<Data> GetAll()
		{
			// Returns the stored list, not a copy.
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
			public int CharacterID	{ get; private set; }
			/// <summary>チャプター.</summary>
			public int Chapter	{ get; private set; }
			/// <summary> チャプター内のフェーズの数.</summary>
			public int PhaseNum { get; private set; }
			/// <summary>対戦相手.</summary>
			public int OpponentCharacterID { get; private set; }
			/// <summary>プロローグのアドベンチャーID.</summary>
			public int PrologueAdvID { get; private set; }
			/// <summary>チャプター開始時のアドベンチャーID.</summary>
			public int ChapterOpeningAdvID { get; private set; }
			/// <summary>チャプター終了時のアドベンチャーID.</summary>
			public int ChapterEndingAdvID { get; private set; }
			/// <summary>エピローグのアドベンチャーID.</summary>
			public int EpilogueAdvID { get; private set; }
			/// <summary>罰ゲームのテーブルID.</summary>
			public int PunishmentID { get; private set; }
			/// <summary>開始時デッキのID.</summary>
			public int DeckID { get; private set; }
			/// <summary>ショップIDテーブル.</summary>
			public int ShopID	{ get; private set; }
			/// <summary>キャンプのテーブルID.</summary>
			public int CampID { get; private set; }
			/// <summary>戦略マップのリソースID.</summary>
			public int ActionSelectMapRID { get; private set; }



			/// <summary>
			/// データ作成.
			/// </summary>
			public Data
			(
				int id,
				int characterId,
				int chapter,
				int phaseNum,
				int opponentCharacterId,
				int prologueAdvId,
				int chapterOpeningAdvID,
				int chapterEndingAdvId,
				int epilogueAdvId,
				int punishmentId,
				int deckId,
				int shopId,
				int campId,
				int actionSelectMapRid
			)
			{
				// Each field is set once here and has only a private setter, so a row never
				// changes after Load.
				this.ID	= id;
				this.CharacterID = characterId;
				this.Chapter = chapter;
				this.PhaseNum = phaseNum;
				this.OpponentCharacterID = opponentCharacterId;
				this.PrologueAdvID = prologueAdvId;
				this.ChapterOpeningAdvID = chapterOpeningAdvID;
				this.ChapterEndingAdvID = chapterEndingAdvId;
				this.EpilogueAdvID = epilogueAdvId;
				this.PunishmentID = punishmentId;
				this.DeckID = deckId;
				this.ShopID = shopId;
				this.CampID = campId;
				// ActionSelectMapRID is an int here, unlike the string resource IDs of the
				// strategy card table.
				this.ActionSelectMapRID= actionSelectMapRid;
			}
		}

	}
}
