namespace Project.Db
{
	/// <summary>
	/// コマンド:GetCharacterProfileData キャラクタープロファイル定数
	/// </summary>
	public sealed class MasterCharacterProfileConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// Each column after ID holds a text ID, not the text itself.
			/// </summary>
			ID,						// キャラクタープロファイルID
			/// <summary>
			/// Columns 1 to 10 follow the order height, weight, BWH, birthday, hobby, special
			/// skill, like, dislike, secret, CV.
			/// </summary>
			HeightTextID,			// 身長テキストID
			WeightTextID,			// 体重テキストID
			BWHTextID,				// スリーサイズテキストID
			BirthdayTextID,			// 誕生日テキストID
			HobbyTextID,			// 趣味テキストID
			SpecialSkillTextID,		// 特技テキストID
			LikeTextID,				// 好きなものテキストID
			DislikeTextID,			// 嫌いなものテキストID
			/// <summary>
			/// SecretTextID is column 9 and CVTextID is column 10.
			/// </summary>
			SecretTextID,			// シークレットテキストID
			CVTextID,				// 担当CVテキストID
		}
	}
}
