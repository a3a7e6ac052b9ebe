/*
 * Runs the boss battle as a step machine. Each ExecFlow call runs the case for the current step
 * and usually starts one scene transition. It then advances step, so the next call carries on
 * after that scene. The flow records and saves the win, plays the punishment, and then either
 * gives a reward or, when the next chapter has an epilogue, skips it. It ends with the
 * after-punishment ADV, the chapter-ending ADV and the next chapter. BossAfterContinuePoint (2)
 * and PunishmentAfterContinuePoint (5) equal the cases that follow each continue-point save.
 */
using UnityEngine;
using Project.Scene;
using Project.Data;
using AppSceneManager = Framework.SceneManager;

namespace Project.Common
{
	/// <summary>
	/// 行動選択からボス戦へのフロー
	/// </summary>
	public sealed class ActionSelectToBossBattleFlow : BaseGameFlow
	{
		/// <summary>ボス戦後のコンティニューポイント</summary>
		public const int BossAfterContinuePoint = 2;
		/// <summary>罰演出後のコンティニューポイント</summary>
		public const int PunishmentAfterContinuePoint = 5;
		
		/// <summary>
		/// フローを実行する
		/// </summary>
		public override void ExecFlow()
		{
			switch (this.step)
			{
				case 0:
				{
					// ボス戦へ
					AppSceneManager.I.Get<TransitionScene>().ChangeTransition(Project.Scene.TransitionScene.TransitionType.Animation);
					this.TransitionScene(Framework.BaseScene.SceneID.Battle);
					this.step++;

					break;
				}
				case 1:
				{
					// ボス戦勝利
					var cacheData = DataManager.I.Cache;
					cacheData.Game.Result.AddBossBattleWinCount();
					cacheData.Game.SetContinuePoint(GameCacheData.ContinuePointType.BossBattleAfter);
					DataManager.I.SaveAllData();
					this.step++;
					
					// The recursive call runs case 2 in this same call, so the punishment setup
					// follows the save at once, with no scene in between.
					this.ExecFlow();

					break;
				}
				case 2:
				{
					// 罰演出へ
					var cacheData = DataManager.I.Cache;
					// No save is made in this case; the next SaveAllData call is in case 4.
					cacheData.Game.SetContinuePoint(GameCacheData.ContinuePointType.None);
					var chapterTable = DataManager.I.MasterChapterTable.Get(cacheData.Game.CharacterID, cacheData.Game.Chapter);
					cacheData.Local.SetPunishmentID(chapterTable.PunishmentID);

					AppSceneManager.I.Get<TransitionScene>().ChangeTransition(Project.Scene.TransitionScene.TransitionType.Animation);
					this.TransitionScene(Framework.BaseScene.SceneID.Punishment);
					this.step++;

					break;
				}
				case 3:
				{
					// リザルト
					var cacheData = DataManager.I.Cache;
					// This looks up the next chapter (Chapter + 1), not the current one. A
					// positive EpilogueAdvID there sends control straight to case 4, which skips
					// the reward.
					var chapterTable = DataManager.I.MasterChapterTable.Get(cacheData.Game.CharacterID, cacheData.Game.Chapter + 1);
					if (0 < chapterTable.EpilogueAdvID)
					{
						this.step = 4;
						this.ExecFlow();

						return;
					}
					
					// Both indexes shift 1-based values to 0-based. For example, in chapter 2 with
					// a recorded step of 3, PunishmentProgoressStep[1] gives 3 and
					// GaugeStepRewardID[2] is added. A step of 0 would index -1 and throw.
					var punishmentStep = cacheData.Game.Result.PunishmentProgoressStep[cacheData.Game.Chapter - 1];
					var punishmentTable = DataManager.I.MasterPunishmentTable.Get(cacheData.Local.PunishmentID);
					cacheData.Local.AddRewardID(punishmentTable.GaugeStepRewardID[punishmentStep - 1]);

					Debug.Log("リザルト：" + punishmentStep);
					Debug.Log("報酬：" + punishmentTable.GaugeStepRewardID[punishmentStep - 1]);
					this.TransitionScene(Framework.BaseScene.SceneID.Reward);
					this.step++;

					break;
				}
				case 4:
				{
					// 罰演出後のコンティニューポイント更新
					DataManager.I.Cache.Game.SetContinuePoint(GameCacheData.ContinuePointType.PunishmentAfter);
					DataManager.I.SaveAllData();
					this.step++;

					// Recursion runs case 5 in the same call, so the PunishmentAfter save and the
					// ADV setup happen back to back.
					this.ExecFlow();

					break;
				}
				case 5:
				{
					// 罰後帰還ADV導入
					var cacheData = DataManager.I.Cache;
					cacheData.Game.SetContinuePoint(GameCacheData.ContinuePointType.None);
					var chapterTable = DataManager.I.MasterChapterTable.Get(cacheData.Game.CharacterID, cacheData.Game.Chapter);
					// The punishment ID is set again from the current chapter because case 5 can
					// be entered directly when resuming at PunishmentAfterContinuePoint.
					cacheData.Local.SetPunishmentID(chapterTable.PunishmentID);
					
					var punishmentTable = DataManager.I.MasterPunishmentTable.Get(cacheData.Local.PunishmentID);
					cacheData.Local.SetAdventureID(punishmentTable.AfterADVID);
					AppSceneManager.I.Get<TransitionScene>().ChangeTransition(Project.Scene.TransitionScene.TransitionType.Animation);
					this.TransitionScene(Framework.BaseScene.SceneID.Adventure);
					this.step++;
					
					break;
				}
				case 6:
				{
					// ボス戦後布石ADV
					var cacheData = DataManager.I.Cache;
					var chapterTable = DataManager.I.MasterChapterTable.Get(cacheData.Game.CharacterID, cacheData.Game.Chapter);
					cacheData.Local.SetAdventureID(chapterTable.ChapterEndingAdvID);
					
					this.TransitionScene(Framework.BaseScene.SceneID.Adventure);
					this.step++;

					break;
				}
				case 7:
				{
					// 次チャプターへ
					var cacheData = DataManager.I.Cache;
					// After this, step becomes 8, which no case handles, so later calls do nothing
					// until the flow is reset.
					cacheData.Game.AddChapter();

					this.TransitionScene(Framework.BaseScene.SceneID.ChapterProgress);
					this.step++;

					break;
				}
			}
		}
	}
}
