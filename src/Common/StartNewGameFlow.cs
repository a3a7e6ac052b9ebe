/*
 * Starts a new run. It plays the prologue ADV only if it has not been read yet, saves system data
 * and opens character select. It then plays the first chapter's prologue ADV and opens the chapter
 * progress scene. Case 1 and the skip path in case 0 recurse, so no scene runs between them.
 */
using UnityEngine;
using Project.Data;
using Project.Define;
using Project.Scene;
using AppSceneManager = Framework.SceneManager;

namespace Project.Common
{
	/// <summary>
	/// 新規ゲーム開始フロー
	/// </summary>
	public sealed class StartNewGameFlow : BaseGameFlow
	{
		/// <summary>
		/// フローを実行する（共通処理）
		/// </summary>
		public override void ExecFlow()
		{
			switch (this.step)
			{
				case 0:
				{
					var cacheData = DataManager.I.Cache;
					
					// step is raised before the check, so the prologue path leaves it at 1 and the
					// next call saves system data.
					this.step++;
					
					if (!cacheData.System.IsReadPrologue)
					{
						cacheData.Local.SetAdventureID(GameConfig.PrologueAdvID);
						this.TransitionScene(Framework.BaseScene.SceneID.Adventure);
						
						break;
					}

					// Without the prologue, step jumps to 2 and the recursive call opens character
					// select in this same call, skipping the system save.
					this.step = 2;
					this.ExecFlow();
					
					break;
				}
				case 1:
				{
					DataManager.I.SaveSystemData();
					
					this.step++;
					this.ExecFlow();
					
					break;
				}
				case 2:
				{
					// キャラクター選択
					this.TransitionScene(Framework.BaseScene.SceneID.CharacterSelect);
					this.step++;
					break;
				}
				case 3:
				{
					// 最初のチャプターのローカル情報を更新
					var cacheData = DataManager.I.Cache;
					var chapterTable = DataManager.I.MasterChapterTable.Get(
						cacheData.Game.CharacterID,
						cacheData.Game.Chapter);
					
					cacheData.Local.SetAdventureID(chapterTable.PrologueAdvID);
				
					AppSceneManager.I.Get<TransitionScene>().ChangeTransition(Project.Scene.TransitionScene.TransitionType.Animation);
					this.TransitionScene(Framework.BaseScene.SceneID.Adventure);
					this.step++;
					break;
				}
				case 4:
				{
					// チャプター進行シーンへ
					this.TransitionScene(Framework.BaseScene.SceneID.ChapterProgress);
					this.step++;
					break;
				}
			}
		}
	}
}
