/*
 * Punishment voice table loaded from a database into a list of immutable rows and searched
 * linearly, by ID or by target and player character. Load must run before Get.
 */
using Project.Define;
using Project.Utility;
using System.Collections.Generic;
using Framework;

namespace Project.Data
{
	public sealed class MasterPunishmentVoice
	{
		public void Load()
		{
			// DB 読み込み.
			var db = new Framework.Db("Db/db_mst_punishment_voice");

			// Columns 0 to 5 map by position onto the Data constructor's named arguments.
			for (int i = 0; i < db.Count; i++)
			{
				Data data = new Data(
					id:					 db.GetInt(i, 0),
					targetCharaId:		 db.GetInt(i, 1),
					playerCharaId:		 db.GetInt(i, 2),
					startVoiceId:		 db.GetInt(i, 3),
					finishVoiceId:		 db.GetInt(i, 4),
					useSlimeVoiceId:	 db.GetInt(i, 5)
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
		/// An exact target and player pair wins; otherwise the target's row with player ID 0 acts
		/// as default. E.g. target 4 with player 1 and no exact row returns target 4's player-0
		/// row, or null. The parameter order here is target first, then player.
		/// </summary>
		public Data Get(int targetCharacterId, int playerCharacterId)
		{
			Data data = dataList.Find(x => x.TargetCharacterID == targetCharacterId &&
				x.PlayerCharacterID == playerCharacterId);

			if (data != null)
			{
				return data;
			}

			return dataList.Find(x => x.TargetCharacterID == targetCharacterId && x.PlayerCharacterID == 0);
		}

		public sealed class Data
		{
			public int ID
			{
				get; private set;
			}

			public int TargetCharacterID
			{
				get; private set;
			}

			public int PlayerCharacterID
			{
				get; private set;
			}

			public int StartVoiceID
			{
				get; private set;
			}

			public int FinishVoiceID
			{
				get; private set;
			}

			public int UseSlimeVoiceID
			{
				get; private set;
			}

			public Data(int id, int targetCharaId, int playerCharaId,
				int startVoiceId, int finishVoiceId, int useSlimeVoiceId)
			{
				ID = id;
				TargetCharacterID = targetCharaId;
				PlayerCharacterID = playerCharaId;
				StartVoiceID = startVoiceId;
				FinishVoiceID = finishVoiceId;
				UseSlimeVoiceID = useSlimeVoiceId;
			}
	    }

		private List<Data> dataList = new List<Data>();
	}
}
