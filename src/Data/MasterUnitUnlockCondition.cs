/*
 * Unlock rules per unit ID: a usable flag, an unlocked flag and a character ID, loaded from the
 * database into a list of immutable rows and found by ID.
 */
using Project.Define;
using Project.Utility;
using System.Collections.Generic;
using Framework;

namespace Project.Data
{
	public sealed class MasterUnitUnlockCondition
	{
		public void Load()
		{
			// DB 読み込み.
			var db = new Framework.Db("Db/db_mst_unit_unlock_condition");

			for (int i = 0; i < db.Count; i++)
			{
				Data data = new Data(
					id:				 db.GetInt(i, 0),
					isUsableUnit:	 db.GetInt(i, 1) == 1,
					isUnlocked:		 db.GetInt(i, 2) == 1,
					characterId:	 db.GetInt(i, 3)
					);

				dataList.Add(data);
			}

			db.Release();
		}

		public Data Get(int id)
		{
			// Returns the first row with that ID, or null when Load has not run or no row matches.
			return dataList.Find(x => x.ID == id);
		}

		public sealed class Data
		{
			public int ID
			{
				get; private set;
			}

			public bool IsUsableUnit
			{
				get; private set;
			}

			public bool IsUnlocked
			{
				get; private set;
			}

			public int CharacterID
			{
				get; private set;
			}

			public Data(int id, bool isUsableUnit, bool isUnlocked, int characterId)
			{
				ID = id;
				IsUsableUnit = isUsableUnit;
				IsUnlocked = isUnlocked;
				CharacterID = characterId;
			}
	    }

		private List<Data> dataList = new List<Data>();
	}
}
