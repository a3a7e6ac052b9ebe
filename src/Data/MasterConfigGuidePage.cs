/*
 * Loads the config guide page table, two integer columns per row, and returns all pages that
 * belong to one guide ID. The pages come back in the order the table lists them.
 */
using System.Collections.Generic;

namespace Project.Data
{
	public sealed class MasterConfigGuidePage
	{
		/// <summary>データクラス</summary>
		public sealed class Data
		{
			public int GuideID { get; private set; }
			public int TextID { get; private set; }

			public Data(int guideId, int textId)
			{
				this.GuideID = guideId;
				this.TextID = textId;
			}
		}

		// メンバ

		private List<Data> dataList = new List<Data>();

		// public system

		/// <summary>読み込み</summary>
		public void Load()
		{
			var db = new Framework.Db("Db/db_mst_config_guide_page");
			for(var i = 0; i < db.Count; i++) {
				var data = new Data(
						db.GetInt(i, 0),
						db.GetInt(i, 1)
				);
				this.dataList.Add(data);
			}
            db.Release();
		}

		/// <summary>データ取得</summary>
		public List<Data> Get(int id)
		{
			// Returns a new list that is never null and is empty when no row has this guide ID.
			return this.dataList.FindAll(x => x.GuideID == id);
		}
	}
}
