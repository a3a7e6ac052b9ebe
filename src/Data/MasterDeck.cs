/*
 * Loads the deck table, where each row links a character ID to a unit ID, a level and a tutorial
 * flag. Rows are returned either per character or as the tutorial set. Both queries scan the whole
 * list and return new lists in table order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Project.Data
{
	public sealed class MasterDeck
	{
		/// <summary>データクラス</summary>
		public sealed class Data
		{
			public int CharacterID { get; private set; }
			public int UnitID { get; private set; }
			public int Level { get; private set; }
			public bool IsTutorial { get; private set; }

			public Data(int characterId, int unitId, int level, bool isTutorial)
			{
				this.CharacterID = characterId;
				this.UnitID = unitId;
				this.Level = level;
				this.IsTutorial = isTutorial;
			}
		}

		// メンバ

		private List<Data> dataList = new List<Data>();

		// public system

		/// <summary>読み込み</summary>
		public void Load()
		{
			var db = new Framework.Db("Db/db_mst_deck");
			for(var i = 0; i < db.Count; i++) {
				var data = new Data(
						db.GetInt(i, 0),
						db.GetInt(i, 1),
						db.GetInt(i, 2),
						db.GetInt(i, 3) == 1
				);
				this.dataList.Add(data);
			}
		}

		/// <summary>データ取得</summary>
		public List<Data> Get(int characterId)
		{
			// Returns every row for the character, or an empty list when there are none.
			return this.dataList.FindAll(x=>x.CharacterID == characterId);
		}

		/// <summary>チュートリアルかどうかでデータ取得</summary>
		public List<Data> GetTutorialData()
		{
			// Collects all rows whose column 3 held 1, whatever their character.
			return this.dataList.FindAll(x=>x.IsTutorial == true);
		}
	}
}
