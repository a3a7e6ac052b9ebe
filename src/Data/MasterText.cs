// =====================================================
// ★AUTO GENERATOR: MasterDataGenerator.cs
// =====================================================

namespace Project.Data
{
	/// <summary>
	/// テキストのマスターデータ作成クラス
	/// </summary>
	public sealed class MasterText
	{
		/// <summary>
		/// データをロードする
		/// </summary>
		public void Load()
		{
			Framework.Db db = new Framework.Db("Db/db_mst_text");
			for( int i = 0; i < db.Count; i++ )
			{
				// The column order differs from the parameter order. Columns 1 and 2 give Japanese
				// and English, column 4 feeds zhCn and column 3 feeds zhTw.
				Data data = new Data(db.GetInt(i, 0),db.GetStr(i, 1),db.GetStr(i, 2),db.GetStr(i, 4),db.GetStr(i, 3));
				dataList.Add(data);
			}
			db.Release();
		}
		
		/// <summary>
		/// テキスト取得
		/// </summary>
		/// <param name="id">テキストの id</param>
		public string Get(int id)
		{
			Data data = dataList.Find(x => x.ID == id);
			// An unknown id yields an empty string rather than null, so callers can show the
			// result without checking for null.
			if ( data == null ){
				return "";
			}


			// The language is read from DataManager's cached config on every call, so a change of
			// language takes effect on the next Get without reloading this table.
			switch (Framework.SingletonMonoBehaviour<Project.Common.DataManager>.I.Cache.Config.System.LanguageType)
			{
				case Project.Define.GameConfig.LanguageType.Ja: return data.Ja;
				case Project.Define.GameConfig.LanguageType.En: return data.En;
				case Project.Define.GameConfig.LanguageType.Zh_CN: return data.Zh_CN;
				case Project.Define.GameConfig.LanguageType.Zh_TW: return data.Zh_TW;
			
				// Any LanguageType not listed above falls back to the Japanese text.
				default: return data.Ja;
			}
		}	
		
		/// <summary>
		/// Searched linearly by Get on each call; with duplicate ids, only the first row is ever
		/// returned.
		/// </summary>
		private System.Collections.Generic.List<Data> dataList = new System.Collections.Generic.List<Data>();
	
		//================================================================================
		// テキストのデータ
		//================================================================================
		public sealed class Data
		{
			//! テキスト id
			public int ID { get; private set; }
			
			//! 日本語
			public string Ja { get; private set; }
			
			//! 英語
			public string En { get; private set; }
			
			//! 簡体字
			public string Zh_CN { get; private set; }
			
			//! 繁体字
			public string Zh_TW { get; private set; }
						

			public Data( int id , string ja , string en , string zhCn , string zhTw )
			{
				ID = id ;
				Ja = ja ;
				En = en ;
				Zh_CN = zhCn ;
				Zh_TW = zhTw ;
			}
		}
	}
}
