/*
 * Per-unit resource table holding card image, texture, skin and animation names and bullet and
 * effect resource IDs, read from a database row by row. Load appends each row as an immutable
 * Data, Get looks one up by unit ID, and GetAll hands out the list itself.
 */
using Project.Define;
using Project.Utility;
using System.Collections.Generic;
using Framework;

namespace Project.Data
{
	public sealed class MasterUnitResource
	{
		/// <summary>
		/// The list comes from its field initializer, so Get works before Load and simply returns
		/// null.
		/// </summary>
		public MasterUnitResource()
		{
		}

		public void Load()
		{
            // DB 読み込み.
            var db = new Framework.Db("Db/db_mst_unit_resource");

            // Column types are mixed: 0 to 2 and 10 to 13 are read as ints and 3 to 9 as strings,
            // so moving a column across those groups also changes which getter it needs.
            for (int i = 0; i < db.Count; i++)
			{
				Data data = new Data(
									unitId:				db.GetInt(i, 0),
									cardImageRid:		db.GetInt(i, 1),
									unitTextureRid:		db.GetInt(i, 2),
									skinName:			db.GetStr(i, 3),
									waitAnimeName:		db.GetStr(i, 4),
									moveAnimeName:		db.GetStr(i, 5),
									attackAnimeName:	db.GetStr(i, 6),
									damageAnimeName:	db.GetStr(i, 7),
									deathAnimeName:		db.GetStr(i, 8),
									overHeatAnimeName:	db.GetStr(i, 9),
									bulletPrefabRid:	db.GetInt(i, 10),
									attackEffectRid:	db.GetInt(i, 11),
									bulletEffectRid:	db.GetInt(i, 12),
									landingEffectRid:	db.GetInt(i, 13)
									);

				dataList.Add(data);
			}
		}

		/// <summary>
		/// Linear search returning the first row with that unit ID, or null.
		/// </summary>
		public Data Get(int id)
		{
			return dataList.Find(x => x.UnitID == id);
		}

		/// <summary>
		/// Returns the backing list, not a copy, so a caller that adds or removes items changes
		/// what Get finds afterwards.
		/// </summary>
		public List<Data> GetAll()
		{
			return dataList;
		}

		/// <summary>
		/// The constructor assigns all fourteen properties, and their private setters keep them
		/// fixed afterwards.
		/// </summary>
		public sealed class Data
		{
			public int UnitID
			{
				get; private set;
			}

			public int CardImageRID
			{
				get; private set;
			}

			public int UnitTextureRID
			{
				get; private set;
			}

			public string SkinName
			{
				get; private set;
			}

			public string WaitAnimeName
			{
				get; private set;
			}

			public string MoveAnimeName
			{
				get; private set;
			}

			public string AttackAnimeName
			{
				get; private set;
			}

			public string DamageAnimeName
			{
				get; private set;
			}

			public string DeathAnimeName
			{
				get; private set;
			}

			public string OverHeatAnimeName
			{
				get; private set;
			}

			public int BulletPrefabRID
			{
				get; private set;
			}

            public int AttackEffectRID
			{
				get; private set;
			}

			public int BulletEffectRID
			{
				get; private set;
			}

			public int LandingEffectRID
			{
				get; private set;
			}

			public Data(int unitId, int cardImageRid, int unitTextureRid, string skinName,
						string waitAnimeName, string moveAnimeName, string attackAnimeName, string damageAnimeName, string deathAnimeName, string overHeatAnimeName,
						int bulletPrefabRid, int attackEffectRid, int bulletEffectRid, int landingEffectRid
						)
			{
				UnitID = unitId;
				CardImageRID = cardImageRid;
				UnitTextureRID = unitTextureRid;
				SkinName = skinName;
				WaitAnimeName = waitAnimeName;
				MoveAnimeName = moveAnimeName;
				AttackAnimeName = attackAnimeName;
				DamageAnimeName = damageAnimeName;
				DeathAnimeName = deathAnimeName;
				OverHeatAnimeName = overHeatAnimeName;

				BulletPrefabRID = bulletPrefabRid;
				AttackEffectRID = attackEffectRid;
				BulletEffectRID = bulletEffectRid;
				LandingEffectRID = landingEffectRid;
			}
	    }

		private List<Data> dataList = new List<Data>();
	}
}
