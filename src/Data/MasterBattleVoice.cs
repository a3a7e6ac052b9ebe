/*
 * Battle voice table loaded from one database into a list, one immutable Data per row, then
 * searched linearly. Load must run before either Get, and each call appends rows, so a second Load
 * keeps duplicates and Find returns the earlier copy. The player-and-enemy Get tries the exact
 * pair and falls back to the player's generic row.
 */
using Project.Define;
using Project.Utility;
using System.Collections.Generic;
using Framework;

namespace Project.Data
{
	public sealed class MasterBattleVoice
	{
		public void Load()
		{
			// DB 読み込み.
			var db = new Framework.Db("Db/db_mst_battle_voice");

			// Columns are read by position, 0 through 11, in the same order as the Data
			// constructor's parameters, so a change to the table layout means changing these
			// indexes.
			for (int i = 0; i < db.Count; i++)
			{
				Data data = new Data(
					id:						db.GetInt(i, 0),
					playerCharacterId:		db.GetInt(i, 1),
					enemyCharacterId:		db.GetInt(i, 2),
					middleDamageVoiceId:	db.GetInt(i, 3),
					largeDamage1VoiceId:	db.GetInt(i, 4),
					largeDamage2VoiceId:	db.GetInt(i, 5),
					largeDamage3VoiceId:	db.GetInt(i, 6),
					loseVoiceId:			db.GetInt(i, 7),
					skillGaugeMaxVoiceId:	db.GetInt(i, 8),
					useSkillVoiceId:		db.GetInt(i, 9),
					winVoiceId:				db.GetInt(i, 10),
					turnVoiceId:			db.GetInt(i, 11)
					);

				dataList.Add(data);
			}

			db.Release();
		}

		public Data Get(int id)
		{
			return dataList.Find(x => x.ID == id);
		}

		/// <summary>
		/// An exact match wins; failing that, the row whose enemy ID is 0 serves as the player's
		/// default. E.g. player 2 against enemy 9 with no such row returns player 2's enemy-0 row,
		/// or null if that is missing too.
		/// </summary>
		public Data Get(int playerCharacterId, int enemyCharacterId)
		{
			Data data = dataList.Find(x => x.PlayerCharacterID == playerCharacterId &&
				x.EnemyCharacterID == enemyCharacterId);

			if (data != null)
			{
				return data;
			}

			return dataList.Find(x => x.PlayerCharacterID == playerCharacterId && x.EnemyCharacterID == 0);
		}

		/// <summary>
		/// Every property has a private setter assigned once in the constructor, so rows do not
		/// change after Load.
		/// </summary>
		public sealed class Data
		{
			public int ID
			{
				get; private set;
			}

			public int PlayerCharacterID
			{
				get; private set;
			}

			public int EnemyCharacterID
			{
				get; private set;
			}

			public int MiddleDamageVoiceID
			{
				get; private set;
			}

			public int LargeDamage1VoiceID
			{
				get; private set;
			}

			public int LargeDamage2VoiceID
			{
				get; private set;
			}

			public int LargeDamage3VoiceID
			{
				get; private set;
			}

			public int LoseVoiceID
			{
				get; private set;
			}

			public int SkillGaugeMaxVoiceID
			{
				get; private set;
			}

			public int UseSkillVoiceID
			{
				get; private set;
			}

			public int WinVoiceID
			{
				get; private set;
			}

			public int TurnVoiceID
			{
				get; private set;
			}

			public Data(
				int id, int playerCharacterId, int enemyCharacterId, int middleDamageVoiceId,
				int largeDamage1VoiceId, int largeDamage2VoiceId, int largeDamage3VoiceId,
				int loseVoiceId, int skillGaugeMaxVoiceId, int useSkillVoiceId, int winVoiceId, int turnVoiceId
				)
			{
				ID = id;
				PlayerCharacterID = playerCharacterId;
				EnemyCharacterID = enemyCharacterId;
				MiddleDamageVoiceID = middleDamageVoiceId;
				LargeDamage1VoiceID = largeDamage1VoiceId;
				LargeDamage2VoiceID = largeDamage2VoiceId;
				LargeDamage3VoiceID = largeDamage3VoiceId;
				LoseVoiceID = loseVoiceId;
				SkillGaugeMaxVoiceID = skillGaugeMaxVoiceId;
				UseSkillVoiceID = useSkillVoiceId;
				WinVoiceID = winVoiceId;
				TurnVoiceID = turnVoiceId;
			}
	    }

		private List<Data> dataList = new List<Data>();
	}
}
