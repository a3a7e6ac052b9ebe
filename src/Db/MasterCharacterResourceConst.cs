namespace Project.Db
{
	/// <summary>
	/// コマンド:GetCharacterResourceData キャラクターリソース情報定数
	/// </summary>
	public sealed class MasterCharacterResourceConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// This table has 42 columns, 0 to 41; any insertion renumbers everything after it.
			/// </summary>
			ID,											// キャラクターリソース情報ID
			/// <summary>
			/// ShadowColorCode and the effect color columns hold color codes, not resource IDs.
			/// </summary>
			ShadowColorCode,							// 影の投影色
			CharacterImageRID,							// キャラクター全身画像リソースID
			/// <summary>
			/// CardSpriteName at column 3 holds a sprite name rather than an RID.
			/// </summary>
			CardSpriteName,								// カード画像スプライト名
			/// <summary>
			/// The three effect colors are columns 4, 5 and 6.
			/// </summary>
			EffectColorCode1,							// エフェクト色1
			EffectColorCode2,							// エフェクト色2
			EffectColorCode3,							// エフェクト色3
			/// <summary>
			/// Battle face images start at column 7.
			/// </summary>
			BattleFaceUpImageNormalRID,					// 戦闘時顔アップ通常画像
			BattleFaceUpImageSkillMaxRID,				// 戦闘時顔アップスキルMAX画像
			BattleSkillCutinImageRID,					// 戦闘時画像切り替え演出用顔アップ画像
			BattleNoneDamageImageRID,					// 戦闘時非ダメージ画像
			BattleNoneDamageWhiteImageRID,				// 戦闘時非ダメージ白表示画像
			/// <summary>
			/// Left and right image pairs sit next to each other, left first.
			/// </summary>
			BattleMiddleDamageLeftImageRID,				// バトル会心ダメージ左画像
			BattleMiddleDamageRightImageRID,			// バトル会心ダメージ右画像
			BattleDamageMonoLeftImageRID,				// 背景がケータイの会心ダメージ左画像
			BattleDamageMonoRightImageRID,				// 背景がケータイの会心ダメージ右画像
			BattleLargeDamageMonoImageRID,				// 背景がケータイの攻略ダメージ画像
			BattleMiddleDamageImageRID,					// バトル会心ダメージ画像
			BattleMiddleDamageWhiteImageRID,			// バトル会心ダメージ白表示画像
			/// <summary>
			/// The four cutin columns, 19 to 22, hold two left/right pairs.
			/// </summary>
			BattleLargeDamageLeftCutinImageRID,			// 攻略ダメージカットイン画像（左基準/敵→プレイヤー）
			BattleLargeDamageRightCutinImageRID,		// 攻略ダメージカットイン画像（右基準）
			/// <summary>
			/// This pair is the player-to-enemy direction; the pair above is enemy-to-player.
			/// </summary>
			BattlePlayerLargeDamageLeftCutinImageRID,	// 攻略ダメージカットイン画像（左基準/プレイヤー→敵）
			BattlePlayerLargeDamageRightCutinImageRID,	// 攻略ダメージカットイン画像（右基準）
			BattleLargeDamageImageRID,					// バトル攻略ダメージ画像
			BattleLargeDamageWhiteImageRID,				// バトル攻略ダメージ白表示画像
			/// <summary>
			/// BattleCastleRID is column 25.
			/// </summary>
			BattleCastleRID,							// バトル用城イメージ
			BattleBossBgmRID,							// バトル用ボス戦BGM
			PunishmentBlurSpriteRID,					// 罰ゲームぼかし用スプライト
			CharacterSelectBgRID,						// キャラクター選択画面背景リソースID
			ChapterProgressCharacterRID,				// チャプター進行画面表示キャラクターイメージ
			ChapterProgressNameRID,						// チャプター進行画面表示キャラクター名前画像
			ChapterProgressFlagRID,						// チャプター進行画面表示線上の国旗画像
			/// <summary>
			/// ChapterProgressBgColorCode is a color code among the resource IDs.
			/// </summary>
			ChapterProgressBgColorCode,					// チャプター進行画面表示背景色
			ActionSelectMapRID,							// チャプター進行画面行動選択キャラクターマップ表示リソース
			ActionSelectIconRID,						// チャプター進行画面行動選択キャラクター表示リソース
			/// <summary>
			/// ResultWinPosX is column 35 and has no comment of its own for Y, which follows at 36.
			/// </summary>
			ResultWinPosX,								// リザルト勝利時キャラクター座標
			ResultWinPosY,
			/// <summary>
			/// The lose position X and Y are columns 37 and 38, and the lose scale is 39.
			/// </summary>
			ResultLosePosX,								// リザルト敗北時キャラクター座標
			ResultLosePosY,
			ResultLoseScale,							// リザルト敗北時キャラクタースケール
			/// <summary>
			/// The two config face columns come last.
			/// </summary>
			ConfigFaceRID,								// コンフィグ顔リソース
			ConfigFaceOffRID,							// コンフィグ顔OFFリソース
		}
	}
}
