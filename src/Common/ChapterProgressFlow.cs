/*
 * Starts a chapter. The first call resets the phase, saves with the ChapterStart continue point
 * and at once continues into case 1. Case 1 loads the chapter's opening ADV and strategy deck,
 * then shows the ADV. The second call saves and opens action select. ChapterStartContinuePoint (1)
 * equals the case after that save, so setting step to it resumes with the ADV and deck setup.
 */
using Project.Data;
using Project.Scene;
using AppSceneManager = Framework.SceneManager;

namespace Project.Common
{
	/// <summary>
	/// チャプター進行フロー
	/// </summary>
	public sealed class ChapterProgressFlow : BaseGameFlow
	{
		/// <summary>章開始時コンティニューポイント</summary>
		public const int ChapterStartContinuePoint = 1;
		
		/// <summary>
		/// フローを実行する
		/// </summary>
		public override void ExecFlow()
		{
			switch (this.step)
			{
				case 0:
				{
					// 行動進行値をリセットする
					var cacheData = DataManager.I.Cache;
					cacheData.Game.ResetPhase();
					cacheData.Game.SetContinuePoint( GameCacheData.ContinuePointType.ChapterStart);
					
					DataManager.I.SaveAllData();
					
					this.step++;
					this.ExecFlow();

					break;
				}
				case 1:
				{
					// オープニングADV導入
					var cacheData = DataManager.I.Cache;
					// No save is made in this case; the next SaveAllData call is in case 2, after
					// the opening ADV.
					cacheData.Game.SetContinuePoint( GameCacheData.ContinuePointType.None);
					var table = DataManager.I.MasterChapterTable.Get(cacheData.Game.CharacterID, cacheData.Game.Chapter);
					cacheData.Local.SetAdventureID(table.ChapterOpeningAdvID);
					
					// When the action-select tutorial applies to this character and chapter ID,
					// the tutorial deck is loaded in place of the chapter's own deck.
					if (TutorialManager.I.CheckActivateActionSelectTutorial(cacheData.Game.CharacterID, table.ID))
					{
						// チュートリアル専用のデッキを読み込む
						var deckTable = DataManager.I.MasterChapterStrategyCardDeck.Get(DataManager.I.MasterTutorial.StrategyDeckID);
					
						// デッキを読み込む
						cacheData.Game.StrategyDeck.SetupDeck(deckTable);
					}
					else
					{
						var deckTable = DataManager.I.MasterChapterStrategyCardDeck.Get(table.DeckID);
					
						// デッキを読み込む
						cacheData.Game.StrategyDeck.SetupDeck(deckTable);
					}
					
					AppSceneManager.I.Get<TransitionScene>().ChangeTransition(Project.Scene.TransitionScene.TransitionType.Animation);
					this.TransitionScene(Framework.BaseScene.SceneID.Adventure);
					this.step++;

					break;
				}
				case 2:
				{
					// データを保存
					DataManager.I.SaveAllData();
					
					// 行動ポイント選択へ
					AppSceneManager.I.Get<TransitionScene>().ChangeTransition(Project.Scene.TransitionScene.TransitionType.Animation);
					this.TransitionScene(Framework.BaseScene.SceneID.ActionSelect);
					this.step++;

					break;
				}
			}
		}
	}
}
