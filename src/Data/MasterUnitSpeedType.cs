/*
 * Maps each unit speed type to a text ID, read from a two-column database table into a list.
 */
using Project.Define;
using Project.Utility;
using System.Collections.Generic;
using Framework;

namespace Project.Data
{
	public sealed class MasterUnitSpeedType
	{
		public void Load()
		{
            // DB 読み込み.
            var db = new Framework.Db("Db/db_mst_unit_speed_type");

            for (int i = 0; i < db.Count; i++)
			{
				Data data = new Data(
					speedType: (MasterUnit.SpeedType)db.GetInt(i, 0),
					textId:    db.GetInt(i, 1)
					);

				dataList.Add(data);
			}

			db.Release();
		}

		public int GetTextID(MasterUnit.SpeedType speedType)
		{
		    // Expects a row for the speed type asked for: with none, Find yields null and reading
		    // TextID throws a NullReferenceException; with duplicates the first row wins.
		    return dataList.Find(x => x.SpeedType == speedType).TextID;
		}

		public sealed class Data
		{
			public MasterUnit.SpeedType SpeedType
			{
				get; private set;
			}

			public int TextID
			{
				get; private set;
			}

			public Data(MasterUnit.SpeedType speedType, int textId)
			{
				SpeedType = speedType;
				TextID = textId;
			}
		}

		private List<Data> dataList = new List<Data>();
	}
}
