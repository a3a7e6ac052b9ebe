/*
 * Loads the extra story table, linking each entry ID to a character, an AdvID, a punishment ID, a
 * staff roll flag and a text ID. GetAll returns the stored list itself rather than a copy. Get
 * finds one entry by ID, and GetFromCharacterID collects a character's entries; both work in table
 * order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Project.Data
{
	public sealed class MasterExtraStory
	{
		/// <summary>データクラス</summary>
		public sealed class Data
		{
			public int ID { get; private set; }
			public int CharacterID { get; private set; }
			public int AdvID { get; private set; }
			public int PunishmentID { get; private set; }
			public bool IsStaffRoll { get; private set; }
			public int TextID { get; private set; }

			public Data(int id, int characterId, int advId, int punishmentId, bool isStaffRoll, int textId)
			{
				this.ID = id;
				this.CharacterID = characterId;
				this.AdvID = advId;
				this.PunishmentID = punishmentId;
				this.IsStaffRoll = isStaffRoll;
				this.TextID = textId;
			}
		}

		// メンバ

		private List<Data> dataList = new List<Data>();

		// public system

		/// <summary>読み込み</summary>
		public void Load()
		{
			var db = new Framework.Db("Db/db_mst_extra_story");
			for(var i = 0; i < db.Count; i++) {
				var data = new Data(
						db.GetInt(i, 0),
						db.GetInt(i, 1),
						db.GetInt(i, 2),
						db.GetInt(i, 3),
						db.GetInt(i, 4) == 1,
						db.GetInt(i, 5)
				);
				this.dataList.Add(data);
			}
            db.Release();
		}

		/// <summary>すべてのデータを取得</summary>
		public List<Data> GetAll() => dataList;

		/// <summary>ID指定でデータ取得</summary>
		public Data Get(int id)
		{
			// Returns the first match, or null when no entry has this ID.
			return this.dataList.Find(x => x.ID == id);
		}

		/// <summary>キャラID指定でデータ取得</summary>
		public List<MasterExtraStory.Data> GetFromCharacterID(int charaId)
		{
			// Returns a new list on each call, empty when the character has no entries.
			return dataList.FindAll(x=>x.CharacterID == charaId);
		}
	}
}
