namespace Project.Db
{
	/// <summary>
	/// コマンド:GetTextData 共通テキスト定数
	/// </summary>
	public sealed class MasterCommonTextConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// The single column at 0 holds the text table ID for each row.
			/// </summary>
			TextID,				// テキストテーブルID
		}

		// 行名
		public enum ROW
		{
			/// <summary>
			/// Rows run 0 to 39 without gaps; shared screens read them by these numbers.
			/// </summary>
			Yes = 0,				// はい
			No = 1,					// いいえ
			/// <summary>
			/// Skip is row 2, although its comment reads as "back".
			/// </summary>
			Skip = 2,				// 戻る
			/// <summary>
			/// The sort labels take rows 3 to 9, one per sort key.
			/// </summary>
			SortRarity = 3,			// 稀少度
			SortLevel = 4,			// レベル
			SortPower = 5,			// 戦力
			SortLife = 6,			// 体力
			SortID = 7,				// ID
			SortCost = 8,			// コスト
			SortRangeType = 9,		// タイプ
			UnitLevel = 10,			// ユニットカードのレベル表記
			/// <summary>
			/// The member is spelled Unlcok; callers use that exact name.
			/// </summary>
			Unlcok = 11,			// ユニットロック時表示
			RemainCount = 12,		// 所持枚数表記
			Upgrade = 13,			// ユニットアップグレード時テキスト
			Delete = 14,			// ユニット削除時テキスト
			PrincessInfo = 15,		// プロフィール画面表記
			BattleDeck = 16,		// デッキ選択
			UnitType = 17,			// ユニットタイプ
			NumberOfUnits = 18,		// 配置人数
			/// <summary>
			/// Unit detail labels take rows 19 to 26.
			/// </summary>
			UnitLife = 19,			// ユニット体力
			UnitPower = 20,			// ユニット戦力
			UnitLevelTitle = 21,	// ユニットレベル
			UnitAttackType = 22,	// 攻撃タイプ
			UnitRange = 23,			// 射程
			UnitAttackSpeed = 24,	// 攻撃速度
			UnitMoveSpeed = 25,		// 移動速度
			UnitAbility = 26,		// 保有効果
			/// <summary>
			/// The profile labels take rows 27 to 35, with BWH at 28 before weight at 29, unlike
			/// the profile table's column order.
			/// </summary>
			ProfileHeight = 27,		// プロフィール身長
			ProfileBWH = 28,		// プロフィールスリーサイズ
			ProfileWeight = 29,		// プロフィール体重
			ProfileBirthDay = 30,	// プロフィール誕生日
			ProfileHobby = 31,		// プロフィール趣味
			ProfileSpecialSkill = 32,	// プロフィール特技
			ProfileLike = 33,		// プロフィール好きなもの
			ProfileDislike = 34,	// プロフィール嫌いなもの
			ProfileSecret = 35,		// プロフィールシークレット
			/// <summary>
			/// Rows 36 to 39 cover deck overflow and reward card selection.
			/// </summary>
			DeckOver = 36,			// デッキ枚数オーバーテキスト
			RewardTitle = 37,		// 報酬カード選択画面タイトル
			RewardNotObtainCard = 38,// 未獲得カード表記
			RewardCardChoice = 39,	// カード選択
		}
	}
}
