/*
 * Handles a search from camp over two calls. The first opens the reward scene. The second advances
 * the phase, saves and returns to action select with the animated transition.
 */
using UnityEngine;
using Project.Scene;
using Project.Data;
using AppSceneManager = Framework.SceneManager;

namespace Project.Common
{
	/// <summary>
	/// キャンプから探索へのフロー
	/// </summary>
	public sealed class CampToSearchFlow : BaseGameFlow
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
					// 報酬取得
					this.TransitionScene(Framework.BaseScene.SceneID.Reward);
					this.step++;
					
					break;
				}
				case 1:
				{
					// 行動進行値を進める
					DataManager.I.Cache.Game.AddPhase();
					// The phase is only advanced after the reward scene, in the second call.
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
