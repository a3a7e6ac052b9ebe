/*
 * Loads one row per chapter phase with twelve integer columns and serves four linear-scan lookups
 * over the same list. They return one row by ID, one row by character, chapter and phase, every
 * phase row of one chapter, or every row of one character. Each row holds the phase's draw card
 * count, its battle lot and reward IDs for normal, elite and boss fights, and a bonus card lot ID.
 */
using System.Collections.Generic;

namespace Project.Data
{
	/// <summary>
	/// チャプタフェーズテーブル.
	/// </summary>
	public sealed class MasterChapterPhaseTable
	{
		/// <summary>
		/// ロード.
		/// </summary>
		public void Load()
		{
			var db = new Framework.Db("Db/db_mst_chapter_phase_table");

			for( int i=0; i<db.Count; i++ )
			{
				// Column index equals constructor position, from column 0 for ID through column 11
				// for BonusCardLotID.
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
					db.GetInt( i, 11 )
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
			// Find returns the first row with this ID, or null when no row has it.
			return this.dataList.Find( x => x.ID == id );
		}

		/// <summary>
		/// データ取得.
		/// </summary>
		public Data Get( int characterId, int chapter, int phase )
		{
			// Null when the character has no such chapter and phase; if rows repeat, the first
			// match wins.
			return this.dataList.Find( x => x.CharacterID == characterId && x.Chapter == chapter && x.Phase == phase );
		}

		/// <summary>
		/// すべてのデータ取得.
		/// </summary>
		public List<Data> Get( int characterId, int chapter )
		{
			// Unlike the three-argument overload, this two-argument Get returns a list in file
			// order. The list is empty rather than null when nothing matches.
			return this.dataList.FindAll( x => x.CharacterID == characterId && x.Chapter == chapter );
		}

		/// <summary>
		/// キャラのIDから関連づくすべてのデータ取得.
		/// </summary>
		public List<Data> GetAllFromCharaID( int characterId)
		{
			// Returns a new list, so adding or removing entries in it leaves the table unchanged.
			return this.dataList.FindAll( x => x.CharacterID == characterId );
		}

		/// <summary>
		/// データ.
		/// </summary>
		public sealed class Data
		{
			/// <summary>ID.</summary>
			public int ID { get; private set; }
			/// <summary>キャラID.</summary>
			public int CharacterID { get; private set; }
			/// <summary>章.</summary>
			public int Chapter { get; private set; }
			/// <summary> 段階.</summary>
			public int Phase { get; private set; }
			/// <summary>ドローカード数.</summary>
			public int DrawCardNum { get; private set; }
			/// <summary>通常戦闘抽選ID.</summary>
			public int NormalBattleLotID { get; private set;}
			/// <summary>エリート戦闘抽選ID.</summary>
			public int EliteBattleLotID { get; private set;}
			/// <summary>ボス戦闘抽選ID.</summary>
			public int BossBattleLotID { get; private set; }
			/// <summary>通常戦闘報酬ID.</summary>
			public int NormalBattleRewardID { get; private set;}
			/// <summary>エリート戦闘報酬ID.</summary>
			public int EliteBattleRewardID { get; private set;}
			/// <summary>ボス戦闘報酬ID.</summary>
			public int BossBattleRewardID { get; private set; }
            /// <summary>専用ボーナスデッキのID.</summary>
            public int BonusCardLotID
            {
                // Set only by the constructor, from column 11.
                get; private set;
            }

            /// <summary>
            /// データ作成.
            /// </summary>
            public Data
			(
				int id,
				int characterId,
				int chapter,
				int phase,
				int drawCardNum,
				int normalBattleLotId,
				int eliteBattleLotId,
				int bossBattleLotId,
				int normalBattleRewardId,
				int eliteBattleRewardId,
				int bossBattleRewardId,
                int bonusCardLotID
            )
            {
				this.ID	= id;
				this.CharacterID = characterId;
				this.Chapter = chapter;
				this.Phase = phase;
				this.DrawCardNum = drawCardNum;
				this.NormalBattleLotID = normalBattleLotId;
				this.EliteBattleLotID = eliteBattleLotId;
				this.BossBattleLotID = bossBattleLotId;
				this.NormalBattleRewardID = normalBattleRewardId;
				this.EliteBattleRewardID = eliteBattleRewardId;
				this.BossBattleRewardID = bossBattleRewardId;
                this.BonusCardLotID = bonusCardLotID;
            }
		}
	}
}
