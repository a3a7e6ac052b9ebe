/*
 * Handles both normal and elite battles, chosen by the isElite value given at construction. The
 * steps are: battle scene, reward scene, then the win is counted, the phase advanced, all data
 * saved and action select shown. The win counter and the save only run in the third call, after
 * the reward scene.
 */
using Project.Data;
using Project.Scene;
using AppSceneManager = Framework.SceneManager;

namespace Project.Common
{
	/// <summary>
	/// 行動選択からバトルへのフロー
	/// </summary>
	public sealed class ActionSelectToNormalBattleFlow : BaseGameFlow
	{
		/// <summary>
		/// This is fixed per instance; GameFlowManager builds one instance with false and one with
		/// true.
		/// </summary>
		private bool isElite;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="isElite">エリート戦か</param>
		public ActionSelectToNormalBattleFlow(bool isElite)
		{
			this.isElite = isElite;
		}
		
		/// <summary>
		/// フロー実行
		/// </summary>
		public override void ExecFlow()
		{
			switch (this.step)
			{
				case 0:
				{
					// バトルへ
					AppSceneManager.I.Get<TransitionScene>().ChangeTransition(Project.Scene.TransitionScene.TransitionType.Animation);
					this.TransitionScene(Framework.BaseScene.SceneID.Battle);
					this.step++;

					break;
				}
				case 1:
				{
					// リザルトへ
					this.TransitionScene(Framework.BaseScene.SceneID.Reward);
					this.step++;

					break;
				}
				case 2:
				{
					// バトル終了後の処理
					var cacheData = DataManager.I.Cache;
					
					// false counts a normal win and true an elite win, so each pass through this
					// case raises exactly one counter.
					if (!this.isElite)
					{
						cacheData.Game.Result.AddNormalBattleWinCount();
					}
					else
					{
						cacheData.Game.Result.AddEliteBattleWinCount();
					}
					
					// 行動進行値を進める
					cacheData.Game.AddPhase();
					
					// 保存
					DataManager.I.SaveAllData();
					
					// 帰還
					AppSceneManager.I.Get<TransitionScene>().ChangeTransition(Project.Scene.TransitionScene.TransitionType.Animation);
					this.TransitionScene(Framework.BaseScene.SceneID.ActionSelect);
					this.step++;
					
					break;
				}
			}
		}
	}
}
