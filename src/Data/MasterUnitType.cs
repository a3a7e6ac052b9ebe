/*
 * Unit type table holding a prefab name and summon, hit and death effect resource IDs per type ID,
 * loaded from the database into a list and looked up linearly.
 */
using Project.Define;
using Project.Utility;
using System.Collections.Generic;
using Framework;

namespace Project.Data
{
	public sealed class MasterUnitType
	{
		public void Load()
		{
			// DB 読み込み.
			var db = new Framework.Db("Db/db_mst_unit_type");

			for (int i = 0; i < db.Count; i++)
			{
				// Column 1 is the only string column and is read with GetStr; the rest are ints.
				Data data = new Data(
					id:				  db.GetInt(i, 0),
					prefabName:		  db.GetStr(i, 1),
					summonEffectRid:  db.GetInt(i, 2),
					hitEffectRid:	  db.GetInt(i, 3),
					deathEffectRid:	  db.GetInt(i, 4)
					);

				dataList.Add(data);
			}

			db.Release();
		}

		/// <summary>
		/// Returns the first row with that ID, or null.
		/// </summary>
		public Data Get(int id)
		{
			return dataList.Find(x => x.ID == id);
		}

		/// <summary>
		/// Returns the live list itself, so changes made by callers show up in later Get results.
		/// </summary>
		public List<Data> GetAll()
		{
			return dataList;
		}

		public sealed class Data
		{
			public int ID
			{
				get; private set;
			}

			public string PrefabName
			{
				get; private set;
			}

			public int SummonEffectRID
			{
				get; private set;
			}

			public int HitEffectRID
			{
				get; private set;
			}

			public int DeathEffectRID
			{
				get; private set;
			}

			public Data(
					int id, string prefabName,
					int summonEffectRid, int hitEffectRid, int deathEffectRid
					)
			{
				ID = id;
				PrefabName = prefabName;

				SummonEffectRID = summonEffectRid;
				HitEffectRID = hitEffectRid;
				DeathEffectRID = deathEffectRid;
			}
	    }

		private List<Data> dataList = new List<Data>();
	}
}
