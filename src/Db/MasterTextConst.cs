/*
 * Names the text table's columns: ID, then one column per language code.
 */
namespace Project.Db
{
	/// <summary>MasterTextTable(ID)名定数</summary>
	public sealed class MasterTextConst
	{
		/// <summary>MasterTextTable(ID)変数名</summary>
		public enum COLUMN
		{
			ID,
			Ja,
			En,
			Zh_TW,
			Zh_CN
		}
	}
}
