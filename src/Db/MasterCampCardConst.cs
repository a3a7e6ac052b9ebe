namespace Project.Db
{
	/// <summary>
	/// コマンド:GetCampCardData 休憩地点戦力情報定数
	/// </summary>
	public sealed class MasterCampCardConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// ID is column 0, and the two text IDs after it are columns 1 and 2.
			/// </summary>
			ID,					// 休憩地点時戦力情報ID
			NameTextID,			// 名前テキストID
			DescriptTextID,		// 説明テキストID
		}
	}
}
