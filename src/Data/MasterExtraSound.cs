/*
 * Loads the extra sound table as records of entry ID, text ID and BGM ID. Records can be looked up
 * by either ID, and GetAll returns the stored list itself. Each lookup is a linear scan in table
 * order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Project.Data
{
	public sealed class MasterExtraSound
	{
		/// <summary>データクラス</summary>
		public sealed class Data
		{
			public int ID { get; private set; }
			public int TextID { get; private set; }
			public int BgmID { get; private set; }

			public Data(int id, int textId, int bgmId)
			{
				this.ID = id;
				this.TextID = textId;
				this.BgmID = bgmId;
			}
		}

		// メンバ

		private List<Data> dataList = new List<Data>();

		// public system

		/// <summary>読み込み</summary>
		public void Load()
		{
			var db = new Framework.Db("Db/db_mst_extra_sound");
			for(var i = 0; i < db.Count; i++) {
				var data = new Data(
						db.GetInt(i, 0),
						db.GetInt(i, 1),
						db.GetInt(i, 2)
				);
				this.dataList.Add(data);
			}
            db.Release();
		}

		/// <summary>データ取得</summary>
		public Data Get(int id)
		{
			// Returns the first record with this ID, or null.
			return this.dataList.Find(x => x.ID == id);
		}

		/// <summary>BGMIDからデータ取得</summary>
		public Data GetFromBgmID(int id)
		{
			// Matches on BgmID, not the record ID. If several rows share a BGM ID only the first
			// is returned, and the result is null when none match.
			return this.dataList.Find(x=>x.BgmID == id);
		}

		/// <summary>データ取得</summary>
		public List<Data> GetAll() => dataList;
	}
}
