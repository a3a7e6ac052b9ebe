/*
 * Runs a shop visit over two calls: first the shop scene with the animated transition, then the
 * phase advance, the save and the return to action select. Later calls do nothing.
 */
using UnityEngine;
using Project.Scene;
using Project.Data;
using AppSceneManager = Framework.SceneManager;

namespace Project.Common
{
	/// <summary>
	/// 行動選択からショップへのフロー
	/// </summary>
	public sealed class ActionSelectToShopFlow : BaseGameFlow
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
					// ショップへ
					AppSceneManager.I.Get<TransitionScene>().ChangeTransition(Project.Scene.TransitionScene.TransitionType.Animation);
					this.TransitionScene(Framework.BaseScene.SceneID.Shop);
					this.step++;
					
					break;
				}
				case 1:
				{
					// 行動進行値を進める
					DataManager.I.Cache.Game.AddPhase();
					// Saving right after AddPhase writes the advanced phase along with the rest of
					// the cache.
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
