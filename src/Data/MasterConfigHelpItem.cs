/*
 * Loads the config help item table as pairs of ID and text ID. Records can be looked up by ID or
 * read as the whole set in table order.
 */
using System.Collections.Generic;

namespace Project.Data
{
	public sealed class MasterConfigHelpItem
	{
		/// <summary>データクラス</summary>
		public sealed class Data
		{
			public int ID { get; private set; }
			public int TextID { get; private set; }

			public Data(int id, int textId)
			{
				this.ID = id;
				this.TextID = textId;
			}
		}

		// メンバ

		private List<Data> dataList = new List<Data>();

		// public system

		/// <summary>読み込み</summary>
		public void Load()
		{
			var db = new Framework.Db("Db/db_mst_config_help_item");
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
		public Data Get(int id)
		{
			// Returns the first matching record, or null when the ID is absent.
			return this.dataList.Find(x => x.ID == id);
		}

		/// <summary>データ全取得</summary>
		public List<Data> GetAll()
		{
			// Hands back the stored list itself, not a copy, so adding or removing items through
			// it changes what Get sees.
			return this.dataList;
		}
	}
}
