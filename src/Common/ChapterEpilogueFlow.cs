/*
 * Closes a chapter run. It plays the chapter's epilogue ADV, then shows credits when this clear
 * completes the character count, then the clear result, and finally returns to the title.
 */
using UnityEngine;
using Project.Scene;
using Project.Data;
using Project.Define;
using AppSceneManager = Framework.SceneManager;

namespace Project.Common
{
	/// <summary>
	/// チャプター終了からエピローグへのフロー
	/// </summary>
	public sealed class ChapterEpilogueFlow : BaseGameFlow
	{
		/// <summary>
		/// フローを実行する
		/// </summary>
		public override void ExecFlow()
		{
			switch (step)
			{
				case 0:
				{
					var cacheData = DataManager.I.Cache;
					var chapterTable = DataManager.I.MasterChapterTable.Get(cacheData.Game.CharacterID, cacheData.Game.Chapter);
					cacheData.Local.SetAdventureID(chapterTable.EpilogueAdvID);
					cacheData.Game.ResetPhase();
					
					AppSceneManager.I.Get<TransitionScene>().ChangeTransition(Project.Scene.TransitionScene.TransitionType.Animation);
					this.TransitionScene(Framework.BaseScene.SceneID.Adventure);
					this.step++;

					break;
				}
				case 1:
				{
					var systemData = DataManager.I.Cache.System;
					var gameData = DataManager.I.Cache.Game;

					// Credits play only when this character is not yet cleared and the cleared
					// count is one below CharacterNumMax. For example, with a maximum of 4 and 3
					// cleared, the fourth clear shows credits. Otherwise control falls through to
					// case 2 in the same call.
					if (!systemData.GetCharacterStatusCacheData(gameData.CharacterID).IsGameClear && systemData.ClearCharacterNum == GameConfig.CharacterNumMax - 1)
					{
						this.TransitionScene(Framework.BaseScene.SceneID.Credit);
						this.step++;
						
						return;
					}

					this.step = 2;
					this.ExecFlow();
					
					break;
				}
				case 2:
				{
					DataManager.I.Cache.Local.SetGameOver(false);

					// クリア演出へ
					this.TransitionScene(Framework.BaseScene.SceneID.Result);
					this.step++;
					break;
				}
				case 3:
				{
					// 進行情報破棄
					DataManager.I.Cache.Local.Reset();
				
					// タイトルへ
					this.TransitionScene(Framework.BaseScene.SceneID.Title);
					
					// step is not advanced here, so another call repeats the reset and the title
					// transition.
					break;
				}
			}
		}
	}
}
