/*
 * Loads an extended profile per character and returns the row for a character ID. Each row has
 * eleven integer columns: the character ID, then text IDs for height, weight, measurements,
 * birthday, hobby, special skill, likes, dislikes, secret and voice actor name.
 */
using System.Collections.Generic;

namespace Project.Data
{
	/// <summary>
	/// キャラクター拡張プロフィールテーブル.
	/// </summary>
	public sealed class MasterCharacterProfile
	{
		/// <summary>
		/// ロード.
		/// </summary>
		public void Load()
		{
			var db = new Framework.Db("Db/db_mst_character_profile");

			for( int i=0; i<db.Count; i++ )
			{
				// Column 0 is the character ID and is also the lookup key. Columns 1 to 10 follow
				// the constructor order, from height to voice actor name.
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
					db.GetInt( i, 10 )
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
			// Matches on CharacterID rather than a separate row ID, so Get takes a character ID.
			// It returns null when that character has no profile row, and the first row if two
			// rows share one.
			return this.dataList.Find( x => x.CharacterID == id );
		}

		/// <summary>
		/// データ.
		/// </summary>
		public sealed class Data
		{
			/// <summary>キャラクターのID.</summary>
			public int	CharacterID	{ get; private set; }
			/// <summary>身長テキストID.</summary>
			public int	HeightTextID	{ get; private set; }
			/// <summary>体重テキストID.</summary>
			public int	WeightTextID { get; private set; }
			/// <summary>B.W.HテキストID.</summary>
			public int	BWHTextID	{ get; private set; }
			/// <summary>誕生日テキストID.</summary>
			public int	BirthdayTextID	{ get; private set; }
			/// <summary>趣味テキストID.</summary>
			public int	HobbyTextID	{ get; private set; }
			/// <summary>特技テキストID.</summary>
			public int SpecialSkillTextID { get; private set; }
			/// <summary>好きなものテキストID.</summary>
			public int LikeTextID { get; private set; }
			/// <summary>苦手なものテキストID.</summary>
			public int DislikeTextID { get; private set; }
			/// <summary>秘密テキストID.</summary>
			public int	SecretTextID	{ get; private set; }
			/// <summary>CV名テキストID.</summary>
			public int	CVNameTextID	{ get; private set; }

			/// <summary>
			/// データ作成.
			/// </summary>
			public Data
			(
				int characterId,
				int heightTextId,
				int weightTextId,
				int bwhTextId,
				int birthdayTextId,
				int hobbyTextId,
				int specialSkillTextId,
				int likeTextId,
				int dislikeTextId,
				int secretTextId,
				int cvNameTextId
			)
			{
				// Fields are set once here and have private setters, so a loaded profile cannot
				// change.
				this.CharacterID = characterId;
				this.HeightTextID = heightTextId;
				this.WeightTextID = weightTextId;
				this.BWHTextID = bwhTextId;
				this.BirthdayTextID = birthdayTextId;
				this.HobbyTextID = hobbyTextId;
				this.SpecialSkillTextID = specialSkillTextId;
				this.LikeTextID = likeTextId;
				this.DislikeTextID = dislikeTextId;
				this.SecretTextID = secretTextId;
				this.CVNameTextID = cvNameTextId;
			}
		}
	}
}
