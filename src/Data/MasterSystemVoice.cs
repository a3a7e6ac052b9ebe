/*
 * System voice table with one row per character ID and nineteen columns, the other eighteen
 * holding voice IDs. Load reads every row from the database into a list and then releases the
 * database; Get searches that list by character ID.
 */
using Project.Define;
using Project.Utility;
using System.Collections.Generic;
using Framework;

namespace Project.Data
{
	public sealed class MasterSystemVoice
	{
		public void Load()
		{
			// DB 読み込み.
			var db = new Framework.Db("Db/db_mst_system_voice");

			// Column indexes 0 to 18 must match the table layout exactly; the named arguments only
			// guard against mixing up constructor parameters, not against a wrong column number.
			for (int i = 0; i < db.Count; i++)
			{
				Data data = new Data(
					characterId:		 db.GetInt(i, 0),
					brandCallVoiceId:	 db.GetInt(i, 1),
					titleCallVoiceId:	 db.GetInt(i, 2),
					unlockVoiceId:		 db.GetInt(i, 3),
					charaSelectVoiceId:	 db.GetInt(i, 4),
					charaSelectedVoiceId:db.GetInt(i, 5),
					actionSelectVoiceId: db.GetInt(i, 6),
					actionSelectedVoiceId:db.GetInt(i, 7),
					allGameClearVoiceId: db.GetInt(i, 8),
					gameOverVoiceId:	 db.GetInt(i, 9),
					levelUpVoiceId:		 db.GetInt(i, 10),
					loadingVoiceId:		 db.GetInt(i, 11),
					longLoadingVoiceId:	 db.GetInt(i, 12),
					vsWinVoiceId:		 db.GetInt(i, 13),
					vsVoiceId:			 db.GetInt(i, 14),
					campVoiceId:		 db.GetInt(i, 15),
					shopVoiceId:		 db.GetInt(i, 16),
					quitVoiceId:		 db.GetInt(i, 17),
					duelVoiceId:		 db.GetInt(i, 18)
					);

				dataList.Add(data);
			}

			db.Release();
		}

		/// <summary>
		/// The parameter is a character ID; Find returns null when none matches, and when character
		/// rows repeat the first one loaded wins.
		/// </summary>
		public Data Get(int id)
		{
			return dataList.Find(x => x.CharacterID == id);
		}

		/// <summary>
		/// Per-character row whose properties are set only by the constructor, in the same order as
		/// the columns.
		/// </summary>
		public sealed class Data
		{
			public int CharacterID
			{
				get; private set;
			}

			public int BrandCallVoiceID
			{
				get; private set;
			}

			public int TitleCallVoiceID
			{
				get; private set;
			}

			public int UnlockVoiceID
			{
				get; private set;
			}

			public int CharaSelectVoiceID
			{
				get; private set;
			}

			public int CharaSelectedVoiceID
			{
				get; private set;
			}

			public int ActionSelectVoiceID
			{
				get; private set;
			}

			public int ActionSelectedVoiceID
			{
				get; private set;
			}

			public int AllGameClearVoiceID
			{
				get; private set;
			}

			public int GameOverVoiceID
			{
				get; private set;
			}

			public int LevelUpVoiceID
			{
				get; private set;
			}

			public int LoadingVoiceID
			{
				get; private set;
			}

			public int LongLoadingVoiceID
			{
				get; private set;
			}

			public int VsWinVoiceID
			{
				get; private set;
			}

			public int VsVoiceID
			{
				get; private set;
			}

			public int CampVoiceID
			{
				get; private set;
			}

			public int ShopVoiceID
			{
				get; private set;
			}

			public int QuitVoiceID
			{
				get; private set;
			}

			public int DuelVoiceID
			{
				get; private set;
			}

			/// <summary>
			/// Parameter order mirrors columns 0 to 18, so adding a voice means a new column index
			/// in Load, a parameter here and a property above.
			/// </summary>
			public Data(
				int characterId, int brandCallVoiceId, int titleCallVoiceId,
				int unlockVoiceId, int charaSelectVoiceId, int charaSelectedVoiceId,
				int actionSelectVoiceId, int actionSelectedVoiceId, int allGameClearVoiceId,
				int gameOverVoiceId, int levelUpVoiceId, int loadingVoiceId, int longLoadingVoiceId,
				int vsWinVoiceId, int vsVoiceId, int campVoiceId, int shopVoiceId, int quitVoiceId,
				int duelVoiceId
				)
			{
				CharacterID = characterId;
				BrandCallVoiceID = brandCallVoiceId;
				TitleCallVoiceID = titleCallVoiceId;
				UnlockVoiceID = unlockVoiceId;
				CharaSelectVoiceID = charaSelectVoiceId;
				CharaSelectedVoiceID = charaSelectedVoiceId;
				ActionSelectVoiceID = actionSelectVoiceId;
				ActionSelectedVoiceID = actionSelectedVoiceId;
				AllGameClearVoiceID = allGameClearVoiceId;
				GameOverVoiceID = gameOverVoiceId;
				LevelUpVoiceID = levelUpVoiceId;
				LoadingVoiceID = loadingVoiceId;
				LongLoadingVoiceID = longLoadingVoiceId;
				VsWinVoiceID = vsWinVoiceId;
				VsVoiceID = vsVoiceId;
				CampVoiceID = campVoiceId;
				ShopVoiceID = shopVoiceId;
				QuitVoiceID = quitVoiceId;
				DuelVoiceID = duelVoiceId;
			}
	    }

		/// <summary>
		/// Filled only by Load; until then it is empty and Get returns null.
		/// </summary>
		private List<Data> dataList = new List<Data>();
	}
}
