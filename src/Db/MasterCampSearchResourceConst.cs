namespace Project.Db
{
	/// <summary>
	/// コマンド:GetCampSearchResourceData 休憩地点遺跡モード時リソース情報定数
	/// </summary>
	public sealed class MasterCampSearchResourceConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// CharacterID is column 1 and BgRID is column 2; the order must follow the table
			/// layout.
			/// </summary>
			ID,			// 休憩地点遺跡モード時リソース情報ID
			CharacterID,// キャラクターID
			BgRID,		// 表示背景リソースID
		}
	}
}
