/*
 * Loads the extra album table, where each row describes one album entry: its character, thumbnail,
 * text, album type and type-specific IDs. Load reads columns 0 to 11 in fixed order, casts column
 * 4 to AlbumType and turns column 11 into the unlock flag. GetAll returns the stored list itself
 * rather than a copy. The other lookups scan that list in table order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Project.Data
{
	public sealed class MasterExtraAlbum
	{
		public enum AlbumType
		{
			None,
			AdvStill,
			AnimationStill,
			PunishmentStill,
			AdvPortrait,
			SkillCutin,
			MiddleDamageCutin,
			LargeDamageCutin,
			CastleUnit
		}

		/// <summary>データクラス</summary>
		public sealed class Data
		{
			public int ID { get; private set; }
			public int CharacterID { get; private set; }
			public int ThumbnailRID { get; private set; }
			public int TextID { get; private set; }
			public AlbumType AlbumType { get; private set; }
			public int StillID { get; private set; }
			public int PunishmentVoiceID { get; private set; }
			public int PlayPunishmentID { get; private set; }
      		public int NormalCastleRID { get; private set; }
			public int BreakCastleRID { get; private set; }
			public int DamageStillPosY { get; private set; }
			/// <summary>
			/// Set only from column 11 at load time, and this class never changes it afterwards.
			/// </summary>
			public bool IsUnlocked { get; private set; }

			/// <summary>
			/// The parameters follow the table's column order, and Load passes them by position.
			/// Swapping two int arguments would still compile and go unnoticed.
			/// </summary>
			public Data(
				int id, 
				int characterId, 
				int thumbnailRid, 
				int textId, 
				AlbumType albumType, 
				int stillId, 
				int punishmentVoiceId, 
				int playPunishmentId,
                int normalCastleRID, 
				int breakCastleRID, 
				int damageStillPosY,
				bool isUnlocked)
			{
				this.ID = id;
				this.CharacterID = characterId;
				this.ThumbnailRID = thumbnailRid;
				this.TextID = textId;
				this.AlbumType = albumType;
				this.StillID = stillId;
				this.PunishmentVoiceID = punishmentVoiceId;
				this.PlayPunishmentID = playPunishmentId;
				this.NormalCastleRID = normalCastleRID;
				this.BreakCastleRID = breakCastleRID;
				this.DamageStillPosY = damageStillPosY;
				this.IsUnlocked = isUnlocked;
			}
		}

		// メンバ

		private List<Data> dataList = new List<Data>();

		// public system

		/// <summary>読み込み</summary>
		public void Load()
		{
			var db = new Framework.Db("Db/db_mst_extra_album");
			for(var i = 0; i < db.Count; i++) {
				var data = new Data(
						db.GetInt(i, 0),
						db.GetInt(i, 1),
						db.GetInt(i, 2),
						db.GetInt(i, 3),
						((AlbumType)db.GetInt(i, 4)),
						db.GetInt(i, 5),
						db.GetInt(i, 6),
						db.GetInt(i, 7),
						db.GetInt(i, 8),
						db.GetInt(i, 9),
						db.GetInt(i, 10),
						db.GetInt(i, 11) == 1
				);
				this.dataList.Add(data);
			}
            db.Release();
		}

		/// <summary>すべてのデータ取得</summary>
		public List<Data> GetAll() => dataList;

		/// <summary>ID指定でデータ取得</summary>
		public Data Get(int id)
		{
			// Returns the first entry with this ID, or null.
			return this.dataList.Find(x => x.ID == id);
		}

		/// <summary>キャラID指定でデータ取得</summary>
		public List<MasterExtraAlbum.Data> GetFromCharacterID(int charaId)
		{
			// Returns a new list, possibly empty, in table order.
			return dataList.FindAll(x=>x.CharacterID == charaId);
		}
	}
}
