namespace Project.Db
{
	/// <summary>
	/// コマンド:GetGuideIconData ガイドアイコン情報定数
	/// </summary>
	public sealed class MasterGuideIconConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// ID at 0, SwitchIcon at 1, then one icon resource ID per platform.
			/// </summary>
			ID,
			SwitchIcon,	// 切り替え可能なアイコンかどうか
			PCIcon,		// PCアイコンリソースID
			XboxIcon,	// XboxアイコンリソースID
		}

		// 行名
		public enum ROW
		{
			/// <summary>
			/// Row names are used exactly as declared, 0 to 6.
			/// </summary>
			決定 = 0,
			キャンセル = 1,
			左スティック = 2,
			左スティック上下 = 3,
			左スティック左右 = 4,
			/// <summary>
			/// Row 5 is shared in meaning with GuideCardInfo in the battle text rows.
			/// </summary>
			カード情報 = 5,// カード情報
			カメラ操作 = 6,
		}
	}
}
