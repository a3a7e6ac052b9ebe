/*
 * Voice table mapping a voice ID to its character ID and a resource ID, loaded from three database
 * columns into a list of immutable rows.
 */
using Project.Define;
using Project.Utility;
using System.Collections.Generic;
using Framework;

namespace Project.Data
{
	public sealed class MasterVoice
	{
		public void Load()
		{
			// DB 読み込み.
			var db = new Framework.Db("Db/db_mst_voice");

			for (int i = 0; i < db.Count; i++)
			{
				Data data = new Data(
					id:					 db.GetInt(i, 0),
					characterId:		 db.GetInt(i, 1),
					rid:				 db.GetInt(i, 2)
					);

				dataList.Add(data);
			}

			db.Release();
		}

		public Data Get(int id)
		{
			// Linear search by voice ID; it returns null when nothing matches and the first loaded
			// row when IDs repeat.
			return dataList.Find(x => x.ID == id);
		}

		public sealed class Data
		{
			public int ID
			{
				get; private set;
			}

			public int CharacterID
			{
				get; private set;
			}

			public int RID
			{
				get; private set;
			}

			public Data(int id, int characterId, int rid)
			{
				ID = id;
				CharacterID = characterId;
				RID = rid;
			}
	    }

		private List<Data> dataList = new List<Data>();
	}
}
