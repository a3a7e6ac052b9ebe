/*
 * Loads the character master rows and finds a character by ID or returns the whole list. Each row
 * has text IDs for name, affiliation and profile, a recommended rank, starting money, a skill ID,
 * five skill gauge values and an unlock requirement. The nested VoiceType enum ties the Quit voice
 * to a sound channel constant.
 */
using System.Collections.Generic;

namespace Project.Data
{
	/// <summary>
	/// キャラクターテーブル.
	/// </summary>
	public sealed class MasterCharacter
	{
		/// <summary>
		/// ボイスの再生チャンネル.
		/// The game menu pauses the other voices, so Quit plays on the channel PauseAllVoice leaves running.
		/// </summary>
		public enum VoiceType
		{
			/// <summary>
			/// An enum member value must be a compile-time constant, so NotPauseVoiceChannel has to
			/// be a const of an integral type. Casting VoiceType.Quit to int gives that channel
			/// number.
			/// </summary>
			Quit = Common.SoundManager.NotPauseVoiceChannel,
		}

		/// <summary>
		/// ロード.
		/// </summary>
		public void Load()
		{
			var db = new Framework.Db("Db/db_mst_character");

			for( int i=0; i<db.Count; i++ )
			{
				// Columns 7 to 11 are read with GetInt and widened to float by the constructor's
				// parameter types. Those gauge values can therefore only be whole numbers; a
				// stored 100 becomes 100.0f.
				var data = new Data
				(
					db.GetInt( i, 0 ),
					db.GetInt( i, 1 ),
					db.GetInt( i, 2 ),
					db.GetInt( i, 3 ),
					db.GetInt( i, 4 ),
					db.GetInt( i, 5 ),
					db.GetInt( i, 6 ),
					db.GetInt( i, 7 ),
					db.GetInt( i, 8 ),
					db.GetInt( i, 9 ),
					db.GetInt( i, 10 ),
					db.GetInt( i, 11 ),
					db.GetInt( i, 12 )
				);

				this.dataList.Add( data );
			}

			db.Release();
		}

		/// <summary> リスト.</summary>
		private List<Data> dataList = new List<Data>();

		/// <summary>
		/// データ取得.
		/// </summary>
		public Data Get( int id )
		{
			// Returns null for an unknown ID, and the earliest row if IDs repeat.
			return this.dataList.Find( x => x.ID == id );
		}

		/// <summary>
		/// データ全取得.
		/// </summary>
		public List<Data> GetAll()
		{
			// The stored list itself is returned, so a change made by one caller is seen by every
			// other user of the table.
			return this.dataList;
		}

		/// <summary>
		/// データ.
		/// </summary>
		public sealed class Data
		{
			/// <summary>ID.</summary>
			public int ID { get; private set; }
			/// <summary>名前テキストID.</summary>
			public int NameTextID { get; private set; }
			/// <summary>国や組織名テキストID.</summary>
			public int CountryPrincessTextID { get; private set; }
			/// <summary>プロフィールテキストID.</summary>
			public int ProfileTextID { get; private set; }
			/// <summary>推奨ランク.</summary>
			public int RecommendPlayerRank { get; private set; }
			/// <summary>初期資金.</summary>
			public int Money { get; private set; }
			/// <summary>スキルID.</summary>
			public int SkillID { get; private set; }
			/// <summary>初期ゲージ.バトル開始時のゲージ.</summary>
			public float BattleInitSkillGauge { get; private set; }
			/// <summary>ゲージの上限.</summary>
			public float SkillGaugeMax { get; private set; }
			/// <summary>時間経過（秒）回復量.</summary>
			public float SkillRecoveryValueTimeElapsed { get; private set; }
			/// <summary>自陣ユニット使用時回復量.</summary>
			public float SkillRecoveryValueUseUnitCard { get; private set; }
			/// <summary>敵ユニット撃破時回復量.</summary>
			public float SkillRecoveryValueEnemyUnitKill { get; private set; }
			/// <summary>開放するために必要なクリア済みキャラクター数.</summary>
			public int UnlockClearCharacterNum { get; private set; }

			/// <summary>
			/// データ作成.
			/// </summary>
			public Data
			(
				int id,
				int nameTextId,
				int countryPrincessTextId,
				int profileTextId,
				int recommendPlayerRank,
				int money,
				int skillId,
				float battleInitSkillGauge,
				float skillGaugeMax,
				float skillRecoveryValueTimeElapsed,
				float skillRecoveryValueUseUnitCard,
				float skillRecoveryValueEnemyUnitKill,
				int unlockClearCharacterNum
			)
			{
				// All thirteen values are assigned once here, and the setters are private, so rows
				// are read-only after Load.
				this.ID	= id;
				this.NameTextID	= nameTextId;
				this.CountryPrincessTextID	= countryPrincessTextId;
				this.ProfileTextID	= profileTextId;
				this.RecommendPlayerRank	= recommendPlayerRank;
				this.Money	= money;
				this.SkillID = skillId;
				this.BattleInitSkillGauge = battleInitSkillGauge;
				this.SkillGaugeMax = skillGaugeMax;
				this.SkillRecoveryValueTimeElapsed = skillRecoveryValueTimeElapsed;
				this.SkillRecoveryValueUseUnitCard = skillRecoveryValueUseUnitCard;
				this.SkillRecoveryValueEnemyUnitKill = skillRecoveryValueEnemyUnitKill;
				this.UnlockClearCharacterNum = unlockClearCharacterNum;
			}
		}
	}
}
