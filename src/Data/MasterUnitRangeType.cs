// =====================================================
// ★AUTO GENERATOR: MasterDataGenerator.cs
// =====================================================

namespace Project.Data
{
	/// <summary>
	/// 射程範囲タイプ情報のマスターデータ作成クラス
	/// </summary>
	public sealed class MasterUnitRangeType
	{
		/// <summary>
		/// データをロードする
		/// </summary>
		public void Load()
		{
			Framework.Db db = new Framework.Db("Db/db_mst_unit_range_type");
			for( int i = 0; i < db.Count; i++ )
			{
				// Column 0 is cast to MasterUnit.RangeType without a check, and column 1 is the
				// text id.
				Data data = new Data((MasterUnit.RangeType)db.GetInt(i, 0),db.GetInt(i, 1));
				dataList.Add(data);
			}
			db.Release();
		}
		
		/// <summary>
		/// 射程範囲タイプごとのテキストid データ取得
		/// </summary>
		/// <param name="rangeType">射程範囲タイプ</param>
		public int GetTextID(MasterUnit.RangeType rangeType)
		{
			// Dereferences Find's result directly. A range type with no row throws
			// NullReferenceException, and if a type has several rows the first one wins.
			return dataList.Find(x => x.RangeType == rangeType).TextID;
		}
		
		/// <summary>
		/// Holds one entry per loaded row, in table order.
		/// </summary>
		private System.Collections.Generic.List<Data> dataList = new System.Collections.Generic.List<Data>();
	
		//================================================================================
		// 射程範囲タイプ情報のデータ
		//================================================================================
		public sealed class Data
		{
			//! 攻撃タイプと射程範囲タイプ・アビリティIDをつなぐ
			public MasterUnit.RangeType RangeType { get; private set; }
			
			//! 射程範囲タイプ textテーブルid
			public int TextID { get; private set; }
						

			public Data( MasterUnit.RangeType rangeType , int textId )
			{
				RangeType = rangeType ;
				TextID = textId ;
			}
		}
	}
}
