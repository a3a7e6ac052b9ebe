/*
 * Names the voice table's columns, ID, CharacterID and RID, with values 0 to 2.
 */
namespace Project.Db
{
	/// <summary>MasterVoiceTable(ID)名定数</summary>
	public sealed class MasterVoiceConst
	{
		/// <summary>MasterVoiceTable(ID)変数名</summary>
		public enum COLUMN
		{
			ID,
			CharacterID,
			RID
		}
	}
}
