namespace Project.Db
{
	/// <summary>
	/// コマンド:GetChapterStrategyCardData チャプター戦略カード定数
	/// </summary>
	public sealed class MasterChapterStrategyCardConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// IsCharacterCard is the last column, at position 5.
			/// </summary>
			ID,					// チャプター戦略カードID
			NameTextID,			// カード名テキストID
			DescriptTextID,		// カード説明テキストID
			/// <summary>
			/// RID and MapIconRID are separate resource IDs for the card image and the map icon.
			/// </summary>
			RID,				// 画像表示リソースID
			MapIconRID,			// マップ上のアイコン表示リソースID
			IsCharacterCard,	// キャラクターカードフラグ
		}
	}
}
