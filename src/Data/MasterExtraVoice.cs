/*
 * Loads the extra voice table, with one record per row tying an entry ID to a character, a voice
 * ID and a text ID. Records can be looked up by entry ID or by character ID. GetAll returns the
 * whole stored list without copying it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Project.Data
{
	public sealed class MasterExtraVoice
	{
		/// <summary>データクラス</summary>
		public sealed class Data
		{
			public int ID { get; private set; }
			public int CharacterID { get; private set; }
			public int VoiceID { get; private set; }
			public int TextID { get; private set; }

			public Data(int id, int characterId, int voiceId, int textId)
			{
				this.ID = id;
				this.CharacterID = characterId;
				this.VoiceID = voiceId;
				this.TextID = textId;
			}
		}

		// メンバ

		private List<Data> dataList = new List<Data>();

		// public system

		/// <summary>読み込み</summary>
		public void Load()
		{
			var db = new Framework.Db("Db/db_mst_extra_voice");
			for(var i = 0; i < db.Count; i++) {
				var data = new Data(
					db.GetInt(i, 0),
					db.GetInt(i, 1),
					db.GetInt(i, 2),
					db.GetInt(i, 3)
				);
				this.dataList.Add(data);
			}
            db.Release();
		}

		/// <summary>データ取得</summary>
		public Data Get(int id)
		{
			// Returns the first record with this ID, or null when none exists.
			return this.dataList.Find(x => x.ID == id);
		}

		/// <summary>CharaIDからデータ取得</summary>
		public List<Data> GetFromCharacterID(int characterId)
		{
			// Collects every voice for the character into a new list in table order, which is
			// empty, not null, when none match.
			return this.dataList.FindAll(x => x.CharacterID == characterId);
		}

		/// <summary>データ取得</summary>
		public List<Data> GetAll() => dataList;
	}
}
