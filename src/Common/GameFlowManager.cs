/*
 * Keeps one flow object per FlowType and runs the current one. ChangeFlow picks a flow and
 * restarts it at step 0, and each Exec call lets that flow handle its next step. The sub and third
 * flow types are stored ahead of time. They are switched to later, once each, and then cleared.
 */
using System.Collections.Generic;
using Framework;

namespace Project.Common
{
	/// <summary>
	/// ゲームフロー管理
	/// </summary>
	public sealed class GameFlowManager : SingletonMonoBehaviour<GameFlowManager>
	{
		#region Type

		/// <summary>
		/// フロー種別
		/// </summary>
		public enum FlowType
		{
			/// <summary>なし</summary>
			None = 0,
			
			/// <summary>新規ゲームスタート</summary>
			StartNewGame,
			
			/// <summary>チャプター進行</summary>
			ChapterProgress,
			/// <summary>チャプターエピローグ</summary>
			ChapterEpilogue,
			
			/// <summary>戦略会議からショップへ</summary>
			ActionSelect_Shop,
			/// <summary>戦略会議からキャンプへ</summary>
			ActionSelect_Camp,
			/// <summary>キャンプから探索へ</summary>
			Camp_Search,
			/// <summary>戦略会議からイベントへ</summary>
			ActionSelect_Event,
			/// <summary>戦略会議から通常戦闘へ</summary>
			ActionSelect_NormalBattle,
			/// <summary>戦略会議からエリート戦へ</summary>
			ActionSelect_EliteBattle,
			/// <summary>戦略会議からボス戦へ</summary>
			ActionSelect_BossBattle,
			
			/// <summary>バトルやり直し</summary>
			BattleLose_Retry,
			/// <summary>バトル終了</summary>
			BattleLose_Finish,
			
			/// <summary>全クリア</summary>
			AllClear,
			
			// ※開発用仕様ここから

			/// <summary>おまけストーリー</summary>
			ExtraStroy,
			/// <summary>おまけ罰</summary>
			ExtraStroy_Punishment,
			/// <summary>おまけストーリースタッフロール</summary>
			ExtraStory_StaffRoll,
			/// <summary>おまけ罰一覧</summary>
			ExtraPunishment,
			/// <summary>ADVチェック</summary>
			Test_AdvCheckPortal,
			/// <summary>ADVチェックスタッフロールから</summary>
			Test_AdvCheckPortal_StaffRoll,
			/// <summary>攻防チェック</summary>
			Test_BattleCheckPortal,
			/// <summary>罰演出チェック</summary>
			Test_PunishmentCheckPortal,
			/// <summary>チャプター進行チェック</summary>
			Test_ChapterProgressCheckPortal,
		}

		#endregion Type

		/// <summary>フロー一覧</summary>
		private Dictionary<FlowType, BaseGameFlow> flowList;
		/// <summary>進行フロー</summary>
		private BaseGameFlow mainFlow;
		
		/// <summary>サブフロー</summary>
		private FlowType subFlowType;
		/// <summary>サードフロー</summary>
		private FlowType thirdFlowType;

		/// <summary>
		/// Awake
		/// </summary>
		private void Awake()
		{
			// Only an instance that passes CheckInstance is kept across scene loads and renamed.
			if (!this.CheckInstance())
			{
				// シーン遷移時の初期化を回避する
				return;
			}

			DontDestroyOnLoad(gameObject);
			gameObject.name = "GameFlowManager";
		}

		/// <summary>
		/// 実行
		/// </summary>
		public void Exec()
		{
			// With no flow chosen, or after ChangeFlow(None), mainFlow is null and Exec does
			// nothing.
			this.mainFlow?.ExecFlow();
		}

		/// <summary>
		/// フローを変更する
		/// </summary>
		/// <param name="flowType">フロー種別</param>
		public void ChangeFlow(FlowType flowType)
		{
			// Every FlowType value has an entry, so the lookup succeeds for each defined value.
			// None maps to null, which clears the current flow. An integer cast outside the enum
			// would throw KeyNotFoundException.
			this.mainFlow = this.flowList[flowType];
			// Flow objects are reused, so Reset restarts the chosen flow at step 0 even if it was
			// left midway.
			this.mainFlow?.Reset();
		}

		/// <summary>
		/// ゲームフローのステップを変更する
		/// </summary>
		/// <param name="step">ステップ</param>
		public void ChangeGameFlowStep(int step)
		{
			// Call this after ChangeFlow to start at a later case, since ChangeFlow puts step back
			// to 0. For example, ActionSelectToBossBattleFlow.BossAfterContinuePoint (2) continues
			// after the boss win save.
			this.mainFlow?.SetStep(step);
		}

		/// <summary>
		/// サブフローを設定する。
		/// 後に処理が中断されるタイミングで設定する
		/// </summary>
		/// <param name="flowType">フロー種別</param>
		public void SetSubFlow(FlowType flowType)
		{
			this.subFlowType = flowType;
		}

		/// <summary>
		/// サードフローを設定する。
		/// 後に処理が中断されるタイミングで設定する
		/// </summary>
		/// <param name="flowType">フロー種別</param>
		public void SetThirdFlow(FlowType flowType)
		{
			this.thirdFlowType = flowType;
		}
		
		/// <summary>
		/// サブフローに切り替える
		/// </summary>
		public void SwitchSubFlow()
		{
			if (this.subFlowType == FlowType.None)
			{
				// 切り替えるものがないので何もしない
				return;
			}
			
			this.ChangeFlow(this.subFlowType);
			// Clearing the stored type means each SetSubFlow is good for one switch; a second
			// SwitchSubFlow does nothing.
			this.subFlowType = FlowType.None;
		}

		/// <summary>
		/// サードフローに切り替える
		/// </summary>
		public void SwitchThirdFlow()
		{
			if (this.thirdFlowType == FlowType.None)
			{
				// 切り替えるものがないので何もしない
				return;
			}
			
			this.ChangeFlow(this.thirdFlowType);
			// The type is cleared the same way, so the third flow is also used once per
			// SetThirdFlow.
			this.thirdFlowType = FlowType.None;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public GameFlowManager()
		{
			// The table is built in the constructor, so it exists on every instance, including
			// ones that Awake stops early. NormalBattle and EliteBattle get separate instances of
			// one class, told apart by the isElite argument.
			var list = new Dictionary<FlowType, BaseGameFlow>()
			{
				{ FlowType.None, null },
					
				{ FlowType.StartNewGame, new StartNewGameFlow() },
					
				{ FlowType.ChapterProgress, new ChapterProgressFlow() },
				{ FlowType.ChapterEpilogue, new ChapterEpilogueFlow() },
					
				{ FlowType.ActionSelect_Shop, new ActionSelectToShopFlow() },
				{ FlowType.ActionSelect_Camp, new ActionSelectToCampFlow() },
				{ FlowType.Camp_Search, new CampToSearchFlow() },
				{ FlowType.ActionSelect_Event, new ActionSelectToEventFlow() },
				{ FlowType.ActionSelect_NormalBattle, new ActionSelectToNormalBattleFlow(false) },
				{ FlowType.ActionSelect_EliteBattle, new ActionSelectToNormalBattleFlow(true) },
				{ FlowType.ActionSelect_BossBattle, new ActionSelectToBossBattleFlow() },
					
				{ FlowType.BattleLose_Retry, new BattleLoseRetryFlow() },
				{ FlowType.BattleLose_Finish, new BattleLoseFinishFlow() },
					
				{ FlowType.AllClear, new AllClearFlow() },
					
				// ※開発用仕様ここから
				{ FlowType.ExtraStroy, new ExtraStoryFlow() },
				{ FlowType.ExtraStroy_Punishment, new ExtraStoryPunishmentFlow() },
				{ FlowType.ExtraStory_StaffRoll, new ExtraStoryStaffRollFlow() },
				{ FlowType.ExtraPunishment, new ExtraPunishmentFlow() },
				{ FlowType.Test_AdvCheckPortal, new Test_AdvCheckPortalFlow() },
				{ FlowType.Test_AdvCheckPortal_StaffRoll, new Test_AdvCheckPortalStaffRollFlow() },
				{ FlowType.Test_BattleCheckPortal, new Test_BattleCheckPortalFlow() },
				{ FlowType.Test_PunishmentCheckPortal, new Test_PunishmentCheckPortalFlow() },
				{ FlowType.Test_ChapterProgressCheckPortal, new Test_ChapterProgressCheckPortalFlow() },
			};

			this.flowList = list;
		}
	}
}
