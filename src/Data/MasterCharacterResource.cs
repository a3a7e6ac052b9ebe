/*
 * Loads the character resource master table into memory and answers lookups by character ID. Load
 * opens "Db/db_mst_character_resource" and reads columns 0 to 41 of each row at fixed positions.
 * It turns some of those columns into vectors, a scale and a three-entry string list. From each
 * row it builds one Data record, appends it to a private list and then releases the table. Get
 * scans that list in table order, so Load must run first or every lookup returns null.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Project.Data
{
	/// <summary>
	/// There is no index or dictionary, so lookups are linear over rows in table order. When two
	/// rows share a character ID, only the first one loaded can be reached through Get.
	/// </summary>
	public sealed class MasterCharacterResource
	{
		/// <summary>データクラス</summary>
		public sealed class Data
		{
			/// <summary>
			/// The constructor sets each property once, and each has a private setter, so a Data
			/// record cannot be changed through its properties after Load builds it.
			/// </summary>
			public int CharacterID { get; private set; }
			public string ShadowColorCode { get; private set; }
			public int CharacterImageRID { get; private set; }
			public string CardSpriteName { get; private set; }
			/// <summary>
			/// When Load builds it, the list holds exactly three entries, from columns 4, 5 and 6
			/// in that order. The constructor keeps the list reference it is given, so anyone
			/// holding that list can still change its contents.
			/// </summary>
			public List<string> EffectColorCodeList { get; private set; }
			public int BattleFaceUpImageNormalRID { get; private set; }
			public int BattleFaceUpImageSkillMaxRID { get; private set; }
			public int BattleSkillCutinImageRID { get; private set; }
			public int BattleNoneDamageImageRID { get; private set; }
			public int BattleNoneDamageWhiteImageRID { get; private set; }
			public int BattleMiddleDamageLeftImageRID { get; private set; }
			public int BattleMiddleDamageRightImageRID { get; private set; }
			public int BattleDamageMonoLeftImageRID { get; private set; }
			public int BattleDamageMonoRightImageRID { get; private set; }
			public int BattleLargeDamageMonoImageRID { get; private set; }
			public int BattleMiddleDamageImageRID { get; private set; }
			public int BattleMiddleDamageWhiteImageRID { get; private set; }
			public int BattleLargeDamageLeftCutinImageRID { get; private set; }
			public int BattleLargeDamageRightCutinImageRID { get; private set; }
			public int BattlePlayerLargeDamageLeftCutinImageRID { get; private set; }
			public int BattlePlayerLargeDamageRightCutinImageRID { get; private set; }
			public int BattleLargeDamageImageRID { get; private set; }
			public int BattleLargeDamageWhiteImageRID { get; private set; }
			public int BattleCastleRID { get; private set; }
			public int BattleBossBgmRID { get; private set; }
			public int PunishmentBlurSpriteRID { get; private set; }
			public int CharacterSelectBgRID { get; private set; }
			public int ChapterProgressCharacterRID { get; private set; }
			public int ChapterProgressNameRID { get; private set; }
			public int ChapterProgressFlagRID { get; private set; }
			public string ChapterProgressBgColorCode { get; private set; }
			public int ActionSelectMapRID { get; private set; }
			public int ActionSelectIconRID { get; private set; }
			/// <summary>
			/// Load builds this from integer columns 35 and 36 as X and Y, with Z fixed at 0.
			/// </summary>
			public Vector3 ResultWinPos { get; private set; }
			/// <summary>
			/// Load builds this the same way from columns 37 and 38, again with Z at 0.
			/// </summary>
			public Vector3 ResultLosePos { get; private set; }
			/// <summary>
			/// This is a fraction, not the raw column value: Load multiplies column 39 by 0.01.
			/// </summary>
			public float ResultLoseScale { get; private set; }
			public int ConfigFaceRID { get; private set; }
			public int ConfigFaceOffRID { get; private set; }

			/// <summary>
			/// Most parameters are int and Load passes them by position. Reordering them here
			/// without reordering that call would still compile, but every later value would land
			/// in the wrong property. Values are stored as given, with no checks.
			/// </summary>
			public Data(
				int characterId,
				string shadowColorCode,
				int characterImageRid,
				string cardSpriteName,
				List<string> effectColorCodeList,
				int battleFaceUpImageNormalRid,
				int battleFaceUpImageSkillMaxRid,
				int battleSkillCutinImageRid,
				int battleNoneDamageImageRid,
				int battleNoneDamageWhiteImageRid,
				int battleMiddleDamageLeftImageRid,
				int battleMiddleDamageRightImageRid,
				int battleDamageMonoLeftImageRid,
				int battleDamageMonoRightImageRid,
				int battleLargeDamageMonoImageRid,
				int battleMiddleDamageImageRid,
				int battleMiddleDamageWhiteImageRid,
				int battleLargeDamageLeftCutinImageRid,
				int battleLargeDamageRightCutinImageRid,
				int battlePlayerLargeDamageLeftCutinImageRID,
				int battlePlayerLargeDamageRightCutinImageRID,
				int battleLargeDamageImageRid,
				int battleLargeDamageWhiteImageRid,
				int battleCastleRid,
				int battleBossBgmRid,
				int punishmentBlurSpriteRid,
				int characterSelectBgRid,
				int chapterProgressCharacterRid,
				int chapterProgressNameRid,
				int chapterProgressFlagRid,
				string chapterProgressBgColorCode,
				int actionSelectMapRid,
				int actionSelectIconRid,
				Vector3 resultWinPos,
				Vector3 resultLosePos,
				float resultLoseScale,
				int configFaceRid,
				int configFaceOffRid
			)
			{
				CharacterID = characterId;
				ShadowColorCode = shadowColorCode;
				CharacterImageRID = characterImageRid;
				CardSpriteName = cardSpriteName;
				EffectColorCodeList = effectColorCodeList;
				BattleFaceUpImageNormalRID = battleFaceUpImageNormalRid;
				BattleFaceUpImageSkillMaxRID = battleFaceUpImageSkillMaxRid;
				BattleSkillCutinImageRID = battleSkillCutinImageRid;
				BattleNoneDamageImageRID = battleNoneDamageImageRid;
				BattleNoneDamageWhiteImageRID = battleNoneDamageWhiteImageRid;
				BattleMiddleDamageLeftImageRID = battleMiddleDamageLeftImageRid;
				BattleMiddleDamageRightImageRID = battleMiddleDamageRightImageRid;
				BattleDamageMonoLeftImageRID = battleDamageMonoLeftImageRid;
				BattleDamageMonoRightImageRID = battleDamageMonoRightImageRid;
				BattleLargeDamageMonoImageRID = battleLargeDamageMonoImageRid;
				BattleMiddleDamageImageRID = battleMiddleDamageImageRid;
				BattleMiddleDamageWhiteImageRID = battleMiddleDamageWhiteImageRid;
				BattleLargeDamageLeftCutinImageRID = battleLargeDamageLeftCutinImageRid;
				BattleLargeDamageRightCutinImageRID = battleLargeDamageRightCutinImageRid;
				BattlePlayerLargeDamageLeftCutinImageRID = battlePlayerLargeDamageLeftCutinImageRID;
				BattlePlayerLargeDamageRightCutinImageRID = battlePlayerLargeDamageRightCutinImageRID;
				BattleLargeDamageImageRID = battleLargeDamageImageRid;
				BattleLargeDamageWhiteImageRID = battleLargeDamageWhiteImageRid;
				BattleCastleRID = battleCastleRid;
				BattleBossBgmRID = battleBossBgmRid;
				PunishmentBlurSpriteRID = punishmentBlurSpriteRid;
				CharacterSelectBgRID = characterSelectBgRid;
				ChapterProgressCharacterRID = chapterProgressCharacterRid;
				ChapterProgressNameRID = chapterProgressNameRid;
				ChapterProgressFlagRID = chapterProgressFlagRid;
				ChapterProgressBgColorCode = chapterProgressBgColorCode;
				ActionSelectMapRID = actionSelectMapRid;
				ActionSelectIconRID = actionSelectIconRid;
				ResultWinPos = resultWinPos;
				ResultLosePos = resultLosePos;
				ResultLoseScale = resultLoseScale;
				ConfigFaceRID = configFaceRid;
				ConfigFaceOffRID = configFaceOffRid;
			}
		}

		// メンバ

		private List<Data> dataList = new List<Data>();

		// public system

		/// <summary>読み込み</summary>
		public void Load()
		{
			// The Db handle lives only for the duration of this method and is released after the
			// last row.
			var db = new Framework.Db("Db/db_mst_character_resource");
			// Load creates one Data record per row, and a Count of 0 leaves the list unchanged.
			// dataList is never cleared, so calling Load again appends every row a second time,
			// and Get still returns the first copy.
			for(var i = 0; i < db.Count; i++) {
				// Column 0 is the character ID that Get matches on. Every later value is read by
				// fixed index, so the table layout and these indices must change together.
				var characterID = db.GetInt(i, 0);
				var shadowColorCode = db.GetStr(i, 1);
				var characterImageRID = db.GetInt(i, 2);
				var cardSpriteName = db.GetStr(i, 3);
				// Three consecutive string columns are gathered into one list instead of three
				// separate properties.
				var effectColorCodeList = new List<string>{
					db.GetStr(i, 4),
					db.GetStr(i, 5),
					db.GetStr(i, 6),
				};
				var battleFaceUpImageNormalRID = db.GetInt(i, 7);
				var battleFaceUpImageSkillMaxRID = db.GetInt(i, 8);
				var battleSkillCutinImageRID = db.GetInt(i, 9);
				var battleNoneDamageImageRID = db.GetInt(i, 10);
				var battleNoneDamageWhiteImageRID = db.GetInt(i, 11);
				var battleMiddleDamageLeftImageRID = db.GetInt(i, 12);
				var battleMiddleDamageRightImageRID = db.GetInt(i, 13);
				var battleDamageMonoLeftImageRID = db.GetInt(i, 14);
				var battleDamageMonoRightImageRID = db.GetInt(i, 15);
				var battleLargeDamageMonoImageRID = db.GetInt(i, 16);
				var battleMiddleDamageImageRID = db.GetInt(i, 17);
				var battleMiddleDamageWhiteImageRID = db.GetInt(i, 18);
				var battleLargeDamageLeftCutinImageRID = db.GetInt(i, 19);
				var battleLargeDamageRightCutinImageRID = db.GetInt(i, 20);
				var battlePlayerLargeDamageLeftCutinImageRID = db.GetInt(i, 21);
				var battlePlayerLargeDamageRightCutinImageRID = db.GetInt(i, 22);
				var battleLargeDamageImageRID = db.GetInt(i, 23);
				var battleLargeDamageWhiteImageRID = db.GetInt(i, 24);
				var battleCastleRID = db.GetInt(i, 25);
				var battleBossBgmRID = db.GetInt(i, 26);
				var punishmentBlurSpriteRID = db.GetInt(i, 27);
				var characterSelectBgRID = db.GetInt(i, 28);
				var chapterProgressCharacterRID = db.GetInt(i, 29);
				var chapterProgressNameRID = db.GetInt(i, 30);
				var chapterProgressFlagRID = db.GetInt(i, 31);
				var chapterProgressBgColorCode = db.GetStr(i, 32);
				var actionSelectMapRID = db.GetInt(i, 33);
				var actionSelectIconRID = db.GetInt(i, 34);
				// Positions are stored as whole numbers and widened to float. For example, columns
				// 35 and 36 holding 120 and -40 give (120, -40, 0).
				var resultWinPos = new Vector3((float)db.GetInt(i, 35), (float)db.GetInt(i, 36), 0f);
				var resultLosePos = new Vector3((float)db.GetInt(i, 37), (float)db.GetInt(i, 38), 0f);
				// The scale column holds a percentage: a stored 80 becomes 80 × 0.01 = 0.8, and
				// 100 becomes 1.0.
				var resultLoseScale = (float)db.GetInt(i, 39) * 0.01f;
				var configFaceRid = db.GetInt(i, 40);
				var configFaceOffRid = db.GetInt(i, 41);
				// The arguments follow the constructor's parameter order exactly, including the
				// string values placed among the ints.
				var data = new Data(
					characterID,
					shadowColorCode,
					characterImageRID,
					cardSpriteName,
					effectColorCodeList,
					battleFaceUpImageNormalRID,
					battleFaceUpImageSkillMaxRID,
					battleSkillCutinImageRID,
					battleNoneDamageImageRID,
					battleNoneDamageWhiteImageRID,
					battleMiddleDamageLeftImageRID,
					battleMiddleDamageRightImageRID,
					battleDamageMonoLeftImageRID,
					battleDamageMonoRightImageRID,
					battleLargeDamageMonoImageRID,
					battleMiddleDamageImageRID,
					battleMiddleDamageWhiteImageRID,
					battleLargeDamageLeftCutinImageRID,
					battleLargeDamageRightCutinImageRID,
					battlePlayerLargeDamageLeftCutinImageRID,
					battlePlayerLargeDamageRightCutinImageRID,
					battleLargeDamageImageRID,
					battleLargeDamageWhiteImageRID,
					battleCastleRID,
					battleBossBgmRID,
					punishmentBlurSpriteRID,
					characterSelectBgRID,
					chapterProgressCharacterRID,
					chapterProgressNameRID,
					chapterProgressFlagRID,
					chapterProgressBgColorCode,
					actionSelectMapRID,
					actionSelectIconRID,
					resultWinPos,
					resultLosePos,
					resultLoseScale,
					configFaceRid,
					configFaceOffRid
				);
				// Rows keep their table order in the list, which is the order Get searches.
				this.dataList.Add(data);
			}
            // The handle is released only after every row has been copied into Data records, which
            // do not refer to db.
            db.Release();
		}

		/// <summary>データ取得</summary>
		public Data Get(int id)
		{
			// Find stops at the first record whose CharacterID equals id. It returns null when
			// none matches, including before Load has run, so callers must check for null.
			return this.dataList.Find(x=> x.CharacterID == id);
		}
	}
}
