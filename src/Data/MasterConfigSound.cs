/*
 * Loads the config sound table into one record per row: a title text ID plus up to two message
 * text IDs. Records are addressed by row position through the MasterConfigSoundConst.ROW enum.
 */
using System.Collections.Generic;
using Project.Db;

namespace Project.Data
{
	public sealed class MasterConfigSound
	{
		/// <summary>データクラス</summary>
		public sealed class Data
		{
			public int TitleTextID { get; private set; }
			public List<int> MessageTextIDList { get; private set; }

			public Data(int titleTextId, List<int> messageTextIdList)
			{
				this.TitleTextID = titleTextId;
				this.MessageTextIDList = messageTextIdList;
			}
		}

		// メンバ

		private List<Data> dataList = new List<Data>();

		// public system

		/// <summary>読み込み</summary>
		public void Load()
		{
			var db = new Framework.Db("Db/db_mst_config_sound");
			for(var i = 0; i < db.Count; i++) {
				var messageTextIdList = new List<int>();
				// Columns 1 and 2 are read in order, and reading stops at the first value of 0 or
				// less. For example, 30 and 0 give [30], while 0 and 40 give an empty list because
				// column 2 is never read.
				for(var offset=1; offset<=2; offset++) {
					var textId = db.GetInt(i, offset);
					if(textId <= 0) break;
					messageTextIdList.Add(textId);
				}
				var data = new Data(
						db.GetInt(i, 0),
						messageTextIdList
				);
				this.dataList.Add(data);
			}
            db.Release();
		}

		/// <summary>データ取得</summary>
		public Data Get(MasterConfigSoundConst.ROW idx)
		{
			// Indexes by position, so the table's row order must match the enum's numeric values.
			// An index past the loaded count throws ArgumentOutOfRangeException.
			return this.dataList[(int)idx];
		}
	}
}
