/*
 * Names the system voice table's columns, keyed by character: CharacterID at 0, followed by
 * eighteen voice columns in declaration order.
 */
namespace Project.Db
{
	/// <summary>MasterSystemVoiceTable(キャラクターID)名定数</summary>
	public sealed class MasterSystemVoiceConst
	{
		/// <summary>MasterSystemVoiceTable(キャラクターID)変数名</summary>
		public enum COLUMN
		{
			CharacterID,
			BrandCallVoice,
			TitleCallVoice,
			UnlockVoice,
			CharaSelectVoice,
			CharaSelectedVoice,
			ActionSelectVoice,
			ActionSelectedVoice,
			AllGameClearVoice,
			GameOverVoice,
			LevelUpVoice,
			LoadingVoice,
			LongLoadingVoice,
			VsWinVoice,
			VsVoice,
			CampVoice,
			ShopVoice,
			QuitVoice,
			/// <summary>
			/// This is the last column, with value 18.
			/// </summary>
			DuelVoiceID
		}
	}
}
