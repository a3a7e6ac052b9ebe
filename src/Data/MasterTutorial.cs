// =====================================================
// ★AUTO GENERATOR: MasterDataGenerator.cs
// =====================================================

namespace Project.Data
{
	/// <summary>
	/// チュートリアルのマスターデータ作成クラス
	/// </summary>
	public sealed class MasterTutorial
	{
		//! キャラクターid
		public int CharacterID { get; private set; }
		
		//! チャプターid
		public int ChapterID { get; private set; }
		
		//! フェーズid
		public int PhaseID { get; private set; }
		
		//! 戦術カードid
		public int StrategyDeckID { get; private set; }
		
		//! 自動で選択される戦術カードのindex
		public int SelectStrategyCardIdx { get; private set; }
		
		//! チュートリアル開始時のマナ
		public int InitMana { get; private set; }
		
		//! 攻撃する敵ユニットのid
		public int EnemyUnitID { get; private set; }
		
		//! 召喚するユニットのid
		public int SummonUnitID { get; private set; }
		
		//! 攻撃するユニットを上書かきするuid
		public int OverrideUnitID { get; private set; }
		
		//! 怒られるチュートリアルに表示するアイテムID
		public int PunishmentItemID { get; private set; }
		
		//! 怒られるチュートリアルのパーツの状態
		public PunishmentReactionScriptData.Parts PunishmentParts { get; private set; }
		

		/// <summary>
		/// データをロードする
		/// </summary>
		public void Load()
		{
			// Only row 0 is read, so this table acts as a single row of settings and any further
			// rows are ignored. Every property stays 0 until Load has run.
			Framework.Db db = new Framework.Db("Db/db_mst_tutorial");
			CharacterID = db.GetInt(0, 0);
			ChapterID = db.GetInt(0, 1);
			PhaseID = db.GetInt(0, 2);
			StrategyDeckID = db.GetInt(0, 3);
			SelectStrategyCardIdx = db.GetInt(0, 4);
			InitMana = db.GetInt(0, 5);
			EnemyUnitID = db.GetInt(0, 6);
			SummonUnitID = db.GetInt(0, 7);
			OverrideUnitID = db.GetInt(0, 8);
			PunishmentItemID = db.GetInt(0, 9);
			// Column 10 is cast to Parts without a range check, so an undefined number passes
			// through unchanged.
			PunishmentParts = (PunishmentReactionScriptData.Parts)db.GetInt(0, 10);
			// Release is called only after all eleven columns have been read.
			db.Release();
		}
	}
}
