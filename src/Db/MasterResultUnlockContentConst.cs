namespace Project.Db
{
	/// <summary>
	/// コマンド:GetMbResultUnlockItemText リザルト文章テキスト定数
	/// </summary>
	public sealed class MasterResultUnlockContentConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// TextID at 0 and RID at 1.
			/// </summary>
			TextID,				// テキストテーブルID
			RID,				// リザルトのアンロックコンテンツ画像リソースID
		}

		// 行名
		public enum ROW
		{
			/// <summary>
			/// Rows 0 to 3, one per unlock content kind.
			/// </summary>
			UnitLevelUp = 0,		// バトルレベルアップ
			PunishmentTurnUp = 1,	// 罰ゲームターン延長
			PunishmentItemUnlock= 2,// 罰ゲームアイテム
			ExtraUnlock = 3,		// EX解禁
		}
	}
}
