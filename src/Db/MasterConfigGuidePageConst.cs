namespace Project.Db
{
	/// <summary>
	/// コマンド:GetConfigGuidePageData コンフィグガイドページ定数
	/// </summary>
	public sealed class MasterConfigGuidePageConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// GuideID is column 0, and TextID at 1 links each page to its guide.
			/// </summary>
			GuideID,	// コンフィグガイドID
			TextID,		// テキストID
		}
	}
}
