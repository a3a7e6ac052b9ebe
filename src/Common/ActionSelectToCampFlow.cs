/*
 * Runs a camp visit over two calls. The first opens the camp scene with the animated transition.
 * The second advances the phase, saves all data and returns to action select. Later calls match no
 * case and do nothing.
 */
using UnityEngine;
using Project.Scene;
using Project.Data;
using AppSceneManager = Framework.SceneManager;

namespace Project.Common
{
	/// <summary>
	/// 行動選択からキャンプへのフロー
	/// </summary>
	public sealed class ActionSelectToCampFlow : BaseGameFlow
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
					// キャンプへ
					AppSceneManager.I.Get<TransitionScene>().ChangeTransition(Project.Scene.TransitionScene.TransitionType.Animation);
					this.TransitionScene(Framework.BaseScene.SceneID.Camp);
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
