/*
 * Loads the config guide item table into Data records, each tagged with a platform, and hands out
 * only the PC entries. Load reads four integer columns per row and converts column 1 to
 * PlatformType. GetAll filters on that value on every call.
 */
using System.Collections.Generic;

namespace Project.Data
{
	public sealed class MasterConfigGuideItem
	{
		public enum PlatformType
		{
			None,
			NintendoSwitch,
			PC,
		}

		/// <summary>データクラス</summary>
		public sealed class Data
		{
			public int ID { get; private set; }
			public PlatformType PlatformType { get; private set; }

			public int TitleTextID { get; private set; }
			public int PrefabRID { get; private set; }

			public Data(int id, PlatformType platformType, int titleTextId, int prefabRid)
			{
				this.ID = id;
				this.PlatformType = platformType;

				this.TitleTextID = titleTextId;
				this.PrefabRID = prefabRid;
			}
		}

		// メンバ

		private List<Data> dataList = new List<Data>();

		// public system

		/// <summary>読み込み</summary>
		public void Load()
		{
			var db = new Framework.Db("Db/db_mst_config_guide_item");
			for(var i = 0; i < db.Count; i++) {
				var data = new Data(
						db.GetInt(i, 0),
						(PlatformType)db.GetInt(i, 1),
						db.GetInt(i, 2),
						db.GetInt(i, 3)
				);
				this.dataList.Add(data);
			}
            db.Release();
		}

		/// <summary>データ取得</summary>
		public List<Data> GetAll()
		{
			// FindAll builds a new list on each call. Rows for other platforms, including None,
			// are never returned, and the result is empty when no PC row exists.
			return this.dataList.FindAll(x => x.PlatformType == PlatformType.PC);
		}
	}
}
