namespace Project.Db
{
	/// <summary>
	/// コマンド:GetPunishmentItemData 罰ゲームアイテム定数
	/// </summary>
	public sealed class MasterPunishmentItemConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// Columns 0 to 7; the last two hold sprite names rather than IDs.
			/// </summary>
			ID,					// 罰ゲームアイテムテーブルID
			NameTextID,			// カード名テキストID
			DescriptTextID,		// カード説明
			PlayerRank,			// プレイヤーランク
			/// <summary>
			/// BasePoint is column 4, the points added when used.
			/// </summary>
			BasePoint,			// 加算ポイント
			EventType,			// イベントタイプ
			CardSpriteName,		// フレーム画面表示
			IconSpriteName,		// カード画像タイル名
		}
	}
}
