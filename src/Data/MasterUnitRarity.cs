// =====================================================
// ★AUTO GENERATOR: MasterDataGenerator.cs
// =====================================================

namespace Project.Data
{
	/// <summary>
	/// レアリティ情報のマスターデータ作成クラス
	/// </summary>
	public sealed class MasterUnitRarity
	{
		/// <summary>
		/// データをロードする
		/// </summary>
		public void Load()
		{
			Framework.Db db = new Framework.Db("Db/db_mst_unit_rarity");
			for( int i = 0; i < db.Count; i++ )
			{
				// Column 0 is cast to MasterUnit.Rarity without a check, and column 1 is the text
				// id for that rarity.
				Data data = new Data((MasterUnit.Rarity)db.GetInt(i, 0),db.GetInt(i, 1));
				dataList.Add(data);
			}
			db.Release();
		}
		
		/// <summary>
		/// レアリティごとのテキストid データ取得
		/// </summary>
		/// <param name="rarity">レアリティ</param>
		public int GetTextID(MasterUnit.Rarity rarity)
		{
			// Reads TextID from the first matching row. A rarity with no row, including None when
			// the table has no None row, makes Find return null and this line throw
			// NullReferenceException.
			return dataList.Find(x => x.Rarity == rarity).TextID;
		}
		
		/// <summary>
		/// Holds one entry per loaded row, in table order.
		/// </summary>
		private System.Collections.Generic.List<Data> dataList = new System.Collections.Generic.List<Data>();
	
		//================================================================================
		// レアリティ情報のデータ
		//================================================================================
		public sealed class Data
		{
			//! レアリティと名称・カードの色をIDでつなぐ
			public MasterUnit.Rarity Rarity { get; private set; }
			
			//! レアリティ textテーブルid
			public int TextID { get; private set; }
						

			public Data( MasterUnit.Rarity rarity , int textId )
			{
				Rarity = rarity ;
				TextID = textId ;
			}
		}
	}
}
