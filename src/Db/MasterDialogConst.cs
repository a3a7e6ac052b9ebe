namespace Project.Db
{
	/// <summary>
	/// コマンド:GetDialogData ダイアログ定数
	/// </summary>
	public sealed class MasterDialogConst
	{
		// カラム名
		public enum COLUMN
		{
			/// <summary>
			/// Columns run from 0 to 8; PosX and PosY are columns 3 and 4.
			/// </summary>
			TitleTextID,	// タイトルテキストテーブルID
			MessageTextID,	// 本文テキストテーブルID
			/// <summary>
			/// BalloonType at column 2 sets where the balloon is placed.
			/// </summary>
			BalloonType,	// 吹き出し配置
			PosX, 			// 座標X
			PosY,			// 座標Y

			/// <summary>
			/// The four button label texts are columns 5 to 8, with Button1 at 5.
			/// </summary>
			Button1TextID,	// ボタン1ラベルテキストテーブルID
			Button2TextID,	// ボタン2ラベルテキストテーブルID
			Button3TextID,	// ボタン3ラベルテキストテーブルID
			Button4TextID,	// ボタン4ラベルテキストテーブルID
		}

		// 行名
		public enum ROW
		{
			/// <summary>
			/// Row values are the row positions in the dialog data; they run 0 to 89 without gaps
			/// and must keep that order.
			/// </summary>
			GameMenu = 0,						// メインメニュー
			ExtraGameMenu = 1,					// EX・メインメニュー
			/// <summary>
			/// Rows 0 to 9 are menu and confirmation dialogs.
			/// </summary>
			ContinueDataDeleteConfirm = 2,		// 「つづきから」拡張曲データ削除確認
			ReturnToTitleConfirm = 3,			// メインメニューに戻る
			ReturnToExtraConfirm = 4,			// EX・メインメニューに戻る
			QuitConfirm = 5,					// ゲーム終了
			BattleRetryConfirm = 6,				// バトルリトライ
			BattleBonusCardConfirm = 7,			// ボーナスカードのチャレンジ
			BattleBonusCardSkipConfirm = 8,		// ボーナスカードスキップ
			PunishmentSkipConfirm = 9,			// 罰ゲームをスキップ確認

			/// <summary>
			/// Shop dialogs take rows 10 to 14.
			/// </summary>
			ShopBuy = 10,						// ショップ購入確認
			ShopUpgrade = 11,					// ショップアップグレード確認
			ShopDelete = 12,					// ショップ削除確認
			ShopReload = 13,					// ショップ再抽選確認
			ShopExit = 14,						// ショップ終了確認

			/// <summary>
			/// Camp dialogs take rows 15 to 18; the error rows 15 and 16 come before the
			/// confirmation rows 17 and 18.
			/// </summary>
			CampUpgradeError = 15,				// 休憩地点でアップグレード不可時
			CampDeleteError = 16,				// 休憩地点で削除不可時
			CampUpgrade = 17,					// 休憩地点アップグレード確認
			CampDelete = 18,					// 休憩地点削除確認

			/// <summary>
			/// Reward card dialogs are rows 19 and 20.
			/// </summary>
			RewardCardConfirm = 19,				// 報酬カードの選択
			RewardCardSkipConfirm = 20,			// 報酬カードのスキップ

			/// <summary>
			/// Row 21 is the last non-tutorial dialog; the tutorial rows begin at 22.
			/// </summary>
			DeckOverDeleteConfirm = 21,			// デッキ枚数オーバー時メッセージ

			// チュートリアルダイアログ

			TutorialGameStart = 22,						// キャラクター選択シーンでゲーム開始した時
			/// <summary>
			/// Character select tutorial rows are 23 to 29.
			/// </summary>
			TutorialCharaSelectStart = 23,				// キャラクター選択シーンでOKボタンを選択した時

			TutorialCharaSelectSelectableChara = 24,	// 選択できるキャラクターをタッチした時
			TutorialCharaSelectLockedChara = 25,		// ロックされているキャラクターをタッチした時
			TutorialCharaSelectPlayerRank = 26,			// プレイヤーランクを見た時
			/// <summary>
			/// Recomment is the member's spelling, and callers use it as written.
			/// </summary>
			TutorialCharaSelectRecommentPlayerRank = 27,// キャラクター選択シーンで推奨プレイヤーランクを見た時
			TutorialCharaSelectPrincessInfomation = 28,	// プリンセス情報画面でゲームの遊び方画面を開いた時
			TutorialCharaSelectFirstCharaSelect = 29,	// 初回(1キャラ目)のキャラクター選択時

			/// <summary>
			/// Chapter progress tutorial rows are 30 to 39.
			/// </summary>
			TutorialActionSelectStart = 30,				// チャプター進行シーンに入った時
			TutorialActionSelectPhase = 31,				// 現在フェイズを把握する時（チャプター進行シーン）
			TutorialActionSelectHandCard = 32,			// 「引き寄せたカード」を開いた時
			TutorialActionSelectStrategyCard = 33,		// 戦略カード枠をタッチした時
			/// <summary>
			/// Rows 34 and 35 share the same trigger comment but are separate rows.
			/// </summary>
			TutorialActionSelectStrategySelect = 34,	// 戦略カードの獲得を選択した時
			TutorialActionSelectStrategyCardList = 35,	// 戦略カードの獲得を選択した時
			TutorialActionSelectProfile = 36,			// プリンセスのプロフィールを見た時
			TutorialActionSelectPrincessLevel = 37,		// プリンセスのレベルを見た時（チャプター進行シーンの情報画面）
			TutorialActionSelectBattleDeck = 38,		// バトルデック一覧を表示した時（チャプター進行シーンの情報画面）
			TutorialActionSelectFinish = 39,			// 戦略カード選択しないで行動決定を選択した時

			/// <summary>
			/// Battle tutorial rows are 40 to 59.
			/// </summary>
			TutorialBattleStart = 40,					// 戦闘開始直後
			TutorialBattleWinCondition = 41,			// 攻略ゲージを見る時
			TutorialBattleLoseCondition = 42,			// 会心ゲージを見る時　
			TutorialBattleHandCard = 43,				// 手札をタッチした時（戦闘シーン中央）
			TutorialBattleMana = 44,					// ユニット召喚前に「!」を表示
			/// <summary>
			/// The bow summon steps are rows 45 to 47, ahead of the spear steps.
			/// </summary>
			TutorialBattleSummon = 45,					// 弓ユニットカードを(タッチしないで)ドラッグした時
			TutorialBattleBowUnitSummon = 46,			// 締めにお手本として召喚
			TutorialBattleBowUnitSummonSuccess = 47,	// 弓ユニットを召喚成功したら
			/// <summary>
			/// The spear and affinity steps take rows 48 to 53, with the override rows 50 and 51
			/// between them.
			/// </summary>
			TutorialBattleUnitType = 48,				// 槍ユニットを召喚する前に
			TutorialBattleUnitTypeAffinity = 49,		// 槍ユニットを召喚する時に
			TutorialBattleOverride = 50,				// 突破時説明
			TutorialBattleOverrideDescript = 51,		// 突破説明
			TutorialBattleSpearUnitSummon = 52,			// 槍ユニットを敵ユニットにかぶせてドラッグした時
			TutorialBattleSpearUnitSummonSuccess = 53,	// 槍ユニット召喚が成功した時
			/// <summary>
			/// The skill tutorial takes rows 54 to 57.
			/// </summary>
			TutorialBattleSkill = 54,					// 会心ゲージ満タンにした時
			TutorialBattleSkillUse = 55,				// スキルのアイコンをタッチした時
			TutorialBattleSkillUseSuccess = 56,			// スキル発動成功した時
			TutorialBattleSkillEffect = 57,				// スキル発動を見た後
			/// <summary>
			/// GameSpeed, row 58, is for the 1.5x speed button.
			/// </summary>
			TutorialBattleGameSpeed = 58,				// 1.5倍速を押した時
			TutorialBattleFinish = 59,					// 戦闘終了時

			/// <summary>
			/// Shop tutorial rows are 60 to 65.
			/// </summary>
			TutorialShop = 60,							// ショップシーンに入った時
			TutorialShopBuy = 61,						// 購入決定を押した時
			TutorialShopReload = 62,					// ショップの再抽選を押した時
			TutorialShopUpgrade = 63,					// ショップの強化を押した時
			TutorialShopDelete = 64,					// ショップの削除を押した時
			TutorialShopTutorialFinish = 65,			// ショップから出る時

			/// <summary>
			/// Camp tutorial rows are 66 to 69.
			/// </summary>
			TutorialCamp = 66,							// 休憩シーンに入った時
			TutorialCampSearch = 67,					// 遺跡探索ボタンを押した時
			TutorialCampUpgrade = 68,					// 休憩地点の強化を押した時
			TutorialCampDelete = 69,					// 休憩地点の削除を押した時

			/// <summary>
			/// Punishment tutorial rows are 70 to 85.
			/// </summary>
			TutorialPunishmentStart = 70,				// 罰ゲームシーンに入った時
			TutorialPunishmentCrest = 71,				// クレストを見た時
			TutorialPunishmentCard = 72,				// カード欄を見た時
			TutorialPunishmentCardSelect = 73,			// カード選択に入ったら
			TutorialPunishmentParts = 74,				// 部位をタッチした時
			TutorialPunishmentGaugeAddValue = 75,		// 獲得ポイントを見た時
			TutorialPunishmentCardUse = 76,				// カード決定した時にカード使用のチュートリアル
			TutorialPunishmentCrestShow = 77,			// クレスト表示演出を見た時
			TutorialPunishmentGauge = 78,				// 進捗ゲージを見た時
			TutorialPunishmentStatus = 79,				// ステータスゲージを見た時
			TutorialPunishmentLike = 80,				// 好き嫌い度を見た時
			TutorialPunishmentRemainTurn = 81,			// 行動猶予ターン数を見た時
			TutorialPunishmentResult = 82,				// リザルト演出を見た時
			TutorialPunishmentFinishBefore = 83,		// 罰ゲーム終了直前
			/// <summary>
			/// FreeTouch, row 84, comes before the finish row 85.
			/// </summary>
			TutorialPunishmentFreeTouch = 84,			// フリータッチ時
			TutorialPunishmentFinish = 85,				// 罰ゲームシーンを終了した時

			/// <summary>
			/// Result tutorial rows are 86 to 89, the end of the enum.
			/// </summary>
			TutorialResult = 86,						// リザルト画面開始時
			TutorialResultScore = 87,					// スコア読み中
			TutorialResultPlayEvaluation = 88,			// プレイ評価確定
			/// <summary>
			/// A new dialog row takes the next value, 90.
			/// </summary>
			TutorialResultPlayerRank = 89,				// プレイヤーランク更新読み
		}
	}
}
