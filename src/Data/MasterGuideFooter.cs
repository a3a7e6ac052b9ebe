/*
 * Loads the guide footer table, where each row holds three pairs of text and icon IDs. Rows are
 * returned by position through the MasterGuideFooterConst.ROW enum. Get uses the enum value as a
 * list index, so the table's row order must match the enum's numbers.
 */
using System.Collections.Generic;
using Project.Db;

namespace Project.Data
{
	public sealed class MasterGuideFooter
	{
		/// <summary>データクラス</summary>
		public sealed class Data
		{
			public int Guide1TextID { get; private set; }
			public int Guide1IconID { get; private set; }
			public int Guide2TextID { get; private set; }
			public int Guide2IconID { get; private set; }
			public int Guide3TextID { get; private set; }
			public int Guide3IconID { get; private set; }

			public Data(
				int guide1TextId,
				int guide1IconId,
				int guide2TextId,
				int guide2IconId,
				int guide3TextId,
				int guide3IconId
			)
			{
				this.Guide1TextID = guide1TextId;
				this.Guide1IconID = guide1IconId;
				this.Guide2TextID = guide2TextId;
				this.Guide2IconID = guide2IconId;
				this.Guide3TextID = guide3TextId;
				this.Guide3IconID = guide3IconId;
			}
		}

		// メンバ

		private List<Data> dataList = new List<Data>();

		// public system

		/// <summary>読み込み</summary>
		public void Load()
		{
			var db = new Framework.Db("Db/db_mst_guide_footer");
			for(var i = 0; i < db.Count; i++) {
				// Columns alternate text and icon for each slot: 0 and 1 for the first pair, 2 and
				// 3 for the second, and 4 and 5 for the third.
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
		public Data Get(MasterGuideFooterConst.ROW row)
		{
			// Uses plain indexing, so a row value at or beyond the loaded count throws
			// ArgumentOutOfRangeException. This includes every value if Load has not run.
			return this.dataList[(int)row];
		}
	}
}
