/*
 * Plays one chapter event over three calls: the event ADV, then the reward scene, then the phase
 * advance, the save and the return to action select. Steps past 2 match no case.
 */
using UnityEngine;
using Project.Scene;
using Project.Data;
using AppSceneManager = Framework.SceneManager;

namespace Project.Common
{
	/// <summary>
	/// 行動選択からイベントへのフロー
	/// </summary>
	public sealed class ActionSelectToEventFlow : BaseGameFlow
	{
		/// <summary>
		/// フローを実行する
		/// </summary>
		public override void ExecFlow()
		{
			switch (this.step)
			{
				case 0:
				{
					// イベント回数更新
					var cacheData = DataManager.I.Cache;
					// The count is raised before the table lookup, so the row read belongs to the
					// updated count and each run of this flow moves to the next event row.
					cacheData.Game.AddEventCount();
					Debug.Log("イベント" + cacheData.Game.EventCount + "回目");

					// ADV・報酬取得
					var eventTable = DataManager.I.MasterChapterEventTable.Get(cacheData.Game.CharacterID, cacheData.Game.EventCount);
					cacheData.Local.SetAdventureID(eventTable.EventAdvID);
					// Both the ADV ID and the reward are set in the local cache here; the reward
					// scene in case 1 only runs after the ADV scene.
					cacheData.Local.AddRewardID(eventTable.RewardID);
					
					AppSceneManager.I.Get<TransitionScene>().ChangeTransition(Project.Scene.TransitionScene.TransitionType.Animation);
					this.TransitionScene(Framework.BaseScene.SceneID.Adventure);
					this.step++;
					
					break;
				}
				case 1:
				{
					this.TransitionScene(Framework.BaseScene.SceneID.Reward);
					this.step++;

					break;
				}
				case 2:
				{
					// 行動進行値を進める
					DataManager.I.Cache.Game.AddPhase();
					DataManager.I.SaveAllData();
					
					// 戻る
					AppSceneManager.I.Get<TransitionScene>().ChangeTransition(Project.Scene.TransitionScene.TransitionType.Animation);
					this.TransitionScene(Framework.BaseScene.SceneID.ActionSelect);
					this.step++;
					
					break;
				}
			}
		}
	}
}
