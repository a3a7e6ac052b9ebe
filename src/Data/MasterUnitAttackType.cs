// =====================================================
// ★AUTO GENERATOR: MasterDataGenerator.cs
// =====================================================

namespace Project.Data
{
	/// <summary>
	/// 攻撃タイプ情報のマスターデータ作成クラス
	/// </summary>
	public sealed class MasterUnitAttackType
	{
		/// <summary>
		/// データをロードする
		/// </summary>
		public void Load()
		{
			Framework.Db db = new Framework.Db("Db/db_mst_unit_attack_type");
			for( int i = 0; i < db.Count; i++ )
			{
				// Column 0 is cast to MasterUnit.AttackType without a check, and column 1 is the
				// text id.
				Data data = new Data((MasterUnit.AttackType)db.GetInt(i, 0),db.GetInt(i, 1));
				dataList.Add(data);
			}
			db.Release();
		}
		
		/// <summary>
		/// 攻撃タイプごとのテキストid データ取得
		/// </summary>
		/// <param name="attackType">攻撃タイプ</param>
		public int GetTextID(MasterUnit.AttackType attackType)
		{
			// Unlike the other Get methods, this reads TextID straight from Find's result. An
			// attack type with no row therefore throws NullReferenceException instead of returning
			// a default.
			return dataList.Find(x => x.AttackType == attackType).TextID;
		}
		
		/// <summary>
		/// Holds one entry per loaded row; the first entry for a given attack type is the one
		/// GetTextID uses.
		/// </summary>
		private System.Collections.Generic.List<Data> dataList = new System.Collections.Generic.List<Data>();
	
		//================================================================================
		// 攻撃タイプ情報のデータ
		//================================================================================
		public sealed class Data
		{
			//! 攻撃タイプと射程範囲タイプ・アビリティIDをつなぐ
			public MasterUnit.AttackType AttackType { get; private set; }
			
			//! 攻撃タイプ textテーブルid
			public int TextID { get; private set; }
						

			public Data( MasterUnit.AttackType attackType , int textId )
			{
				AttackType = attackType ;
				TextID = textId ;
			}
		}
	}
}
