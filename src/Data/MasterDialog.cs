/*
 * Loads the dialog table into records holding title and message text IDs, a balloon type, a
 * position and four button text IDs. Records are handed out by row position through
 * MasterDialogConst.ROW. Get uses that enum value as a list index, so the table's row order must
 * line up with it.
 */
using System.Collections.Generic;
using UnityEngine;
using Project.Db;

namespace Project.Data
{
	public sealed class MasterDialog
	{
		public enum BalloonType
		{
			None,
			Down,
			Left,
			UpLeft
		}

		/// <summary>データクラス</summary>
		public sealed class Data
		{
			public int TitleTextID { get; private set; }
			public int MessageTextID { get; private set; }
			public BalloonType BalloonType { get; private set; }
			public float PosX { get; private set; }
			public float PosY { get; private set; }
			public int Button1TextID { get; private set; }
			public int Button2TextID { get; private set; }
			public int Button3TextID { get; private set; }
			public int Button4TextID { get; private set; }

			public Data(
				int titleTextId,
				int messageTextId,
				BalloonType balloonType,
				float posX,
				float posY,
				int button1TextId,
				int button2TextId,
				int button3TextId,
				int button4TextId
			)
			{
				this.TitleTextID = titleTextId;
				this.MessageTextID = messageTextId;
				this.BalloonType = balloonType;
				this.PosX = posX;
				this.PosY = posY;
				this.Button1TextID = button1TextId;
				this.Button2TextID = button2TextId;
				this.Button3TextID = button3TextId;
				this.Button4TextID = button4TextId;
			}
		}

		// メンバ

		private List<Data> dataList = new List<Data>();

		// public system

		/// <summary>読み込み</summary>
		public void Load()
		{
			var db = new Framework.Db("Db/db_mst_dialog");
			for(var i = 0; i < db.Count; i++) {
				var data = new Data(
						db.GetInt(i, 0),
						db.GetInt(i, 1),
						(BalloonType)db.GetInt(i, 2),
						(float)db.GetInt(i, 3) * 0.1f,
						(float)db.GetInt(i, 4) * 0.1f,
						db.GetInt(i, 5),
						db.GetInt(i, 6),
						db.GetInt(i, 7),
						db.GetInt(i, 8)
				);
				this.dataList.Add(data);
			}
		}

		/// <summary>データ取得</summary>
		public Data Get(MasterDialogConst.ROW id)
		{
			// Uses the value as a direct index. A value beyond the loaded row count throws
			// ArgumentOutOfRangeException instead of returning null.
			return this.dataList[(int)id];
		}
	}
}
