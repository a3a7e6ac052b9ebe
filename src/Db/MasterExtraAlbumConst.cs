namespace Project.Db
{
	/// <summary>
	/// コマンド:GetExtraAlbumData 拡張アルバム定数
	/// </summary>
	public sealed class MasterExtraAlbumConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// Columns run from 0 to 11.
			/// </summary>
			ID,					// 拡張アルバムID
			CharacterID,		// キャラクターID
			ThumbnailRID,		// サムネイル画像
			TextID,				// 名前テキスト
			/// <summary>
			/// AlbumType is column 4; the columns after it are used according to that type.
			/// </summary>
			AlbumType,			// 表示タイプ
			StillID,			// スチル
			PunishmentVoiceID,	// ボイス再生の音声ID
			PlayPunishmentID,	// 罰ゲーム再生ID
			/// <summary>
			/// The normal and broken castle RIDs are columns 8 and 9.
			/// </summary>
			NormalCastleRID,	// 城リソースID（通常）
			BreakCastleRID,		// 城リソースID（破壊）
			/// <summary>
			/// DamageStillPosY is column 10, and IsUnlocked is last at 11.
			/// </summary>
			DamageStillPosY,		// スチルY座標（ダメージ比較専用つまみ）
			IsUnlocked,			// 解禁済みフラグ
		}
	}
}
