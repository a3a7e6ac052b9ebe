/*
 * Loads the config help page table, where each row links a help item ID to four per-language
 * thumbnail columns and a text ID. Get gathers every page row for one item ID in table order.
 * GetAll exposes the stored list itself.
 */
using System.Collections.Generic;

namespace Project.Data
{
	public sealed class MasterConfigHelpPage
	{
		/// <summary>データクラス</summary>
		public sealed class Data
		{
			public int ItemID { get; private set; }
			/// <summary>
			/// Load passes columns 1 to 4 by position into the Ja, En, Zh_TW and Zh_CN thumbnails,
			/// in that order.
			/// </summary>
			public int ThumbnailJaRID { get; private set; }
			public int ThumbnailEnRID { get; private set; }
			public int ThumbnailZh_TWRID { get; private set; }
			public int ThumbnailZh_CNRID { get; private set; }
			public int TextID { get; private set; }

			public Data(int itemId, int thumbnailJaRid, int thumbnailEnRid, int thumbnailZh_TWRid, int thumbnailZh_CNRid, int textId)
			{
				this.ItemID = itemId;
				this.ThumbnailJaRID = thumbnailJaRid;
				this.ThumbnailEnRID = thumbnailEnRid;
				this.ThumbnailZh_TWRID = thumbnailZh_TWRid;
				this.ThumbnailZh_CNRID = thumbnailZh_CNRid;
				this.TextID = textId;
			}
		}

		// メンバ

		private List<Data> dataList = new List<Data>();

		// public system

		/// <summary>読み込み</summary>
		public void Load()
		{
			var db = new Framework.Db("Db/db_mst_config_help_page");
			for(var i = 0; i < db.Count; i++) {
				var data = new Data(
						db.GetInt(i, 0),
						db.GetInt(i, 1),
						db.GetInt(i, 2),
						db.GetInt(i, 3),
						db.GetInt(i, 4),
						db.GetInt(i, 5)
				);
				this.dataList.Add(data);
			}
            db.Release();
		}

		/// <summary>データ取得</summary>
		public List<Data> Get(int id)
		{
			// Several rows can share an item ID, so this returns a new, possibly empty list
			// instead of a single record.
			return this.dataList.FindAll(x => x.ItemID == id);
		}

		/// <summary>データ全取得</summary>
		public List<Data> GetAll()
		{
			// Returns the internal list, so changes made through it affect later Get calls.
			return this.dataList;
		}
	}
}
